/*
 * A material bottom sheet dialog whose back press runs only an injected callback. OnBackPressed
 * skips the base behaviour and invokes the action given to SetBackAction. With no action set, back
 * does nothing. The owning fragment supplies the action so that it can decide between popping
 * inner pages and dismissing.
 */
using System;
using Android.Content;
using Google.Android.Material.BottomSheet;
using SolmeTix;

namespace SolmeTix.BottomSheet.Android;

public class ModalBottomSheetDialog : global::Google.Android.Material.BottomSheet.BottomSheetDialog
{
	public ModalBottomSheetDialog(global::Android.Content.Context context) : base(context)
	{

	}

	public ModalBottomSheetDialog(global::Android.Content.Context context, int theme) : base(context, theme)
	{

	}

	protected ModalBottomSheetDialog(nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
	{

	}

	protected ModalBottomSheetDialog(Context context, bool cancelable, IDialogInterfaceOnCancelListener cancelListener) : base(context, cancelable, cancelListener)
	{

	}

	/// <summary>
	/// Set by ModalBottomSheetDialogFragment in OnCreateDialog; null for dialogs created without
	/// that call.
	/// </summary>
	private Action<ModalBottomSheetDialog> _backAction;

	public void SetBackAction(Action<ModalBottomSheetDialog> backAction)
	{
		_backAction = backAction;
	}

	public override void OnBackPressed()
	{
		_backAction?.Invoke(this);
	}
}
