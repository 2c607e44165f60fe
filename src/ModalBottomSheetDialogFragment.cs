/*
 * Hosts a page fragment inside a material bottom sheet dialog. The full constructor stores the
 * page, its tag, the optional layout and style ids, and the options. OnCreate restores layout,
 * style, cancelability and width from saved state, and then applies cancelability and style before
 * the dialog exists. OnCreateDialog builds a ModalBottomSheetDialog configured from those values.
 * OnViewCreated inserts the page into the sheet's container. When the dialog is shown, OnShow
 * forces the sheet into the expanded state.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using Google.Android.Material.BottomSheet;
using SolmeTix;
using _Microsoft.Android.Resource.Designer;

namespace SolmeTix.BottomSheet.Android;

public class ModalBottomSheetDialogFragment : BottomSheetDialogFragment, global::Android.Content.IDialogInterfaceOnShowListener
{
	/// <summary>
	/// Set only by the full constructor. After the system recreates the fragment through the
	/// parameterless constructor, it is null and the page is not inserted again.
	/// </summary>
	private readonly global::AndroidX.Fragment.App.Fragment _childFragment;
	private readonly string _tag;
	private int? _layout;
	private int? _style;
	private BottomSheetOptions _options;

	/// <summary>
	/// Android recreates fragments through this constructor, so every field it leaves unset must
	/// come back from saved state in OnCreate.
	/// </summary>
	public ModalBottomSheetDialogFragment()
	{
	}

	public ModalBottomSheetDialogFragment(
		AndroidX.Fragment.App.Fragment childFragment,
		string tag,
		int? layout = null,
		int? style = null) : this(childFragment, tag, layout, style, null)
	{
	}

	public ModalBottomSheetDialogFragment(
		AndroidX.Fragment.App.Fragment childFragment,
		string tag,
		int? layout,
		int? style,
		BottomSheetOptions options)
	{
		_childFragment = childFragment;
		_tag = tag;
		_layout = layout;
		_style = style;
		// A null options value is replaced here, so later reads always see an options object when
		// this constructor was used.
		_options = options ?? new BottomSheetOptions();
	}

	public ModalBottomSheetDialogFragment(int contentLayoutId) : base(contentLayoutId)
	{
	}

	protected ModalBottomSheetDialogFragment(nint javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
	{
	}

	public override void OnCreate(Bundle savedInstanceState)
	{
		base.OnCreate(savedInstanceState);

		// Reads the keys that OnSaveInstanceState writes. A missing layout, style or width key
		// restores null, and a missing cancelable flag restores true.
		if (savedInstanceState != null)
		{
			_layout = savedInstanceState.ContainsKey("solmetix.sheet.layout")
				? savedInstanceState.GetInt("solmetix.sheet.layout")
				: null;
			_style = savedInstanceState.ContainsKey("solmetix.sheet.style")
				? savedInstanceState.GetInt("solmetix.sheet.style")
				: null;
			_options = new BottomSheetOptions
			{
				IsCancelable = savedInstanceState.GetBoolean("solmetix.sheet.cancelable", true),
				PreferredWidth = savedInstanceState.ContainsKey("solmetix.sheet.width")
					? savedInstanceState.GetDouble("solmetix.sheet.width")
					: null
			};
		}

		// Runs before OnCreateDialog, which reads Cancelable and Theme. Setting the style later
		// would not affect the dialog's theme.
		Cancelable = _options?.IsCancelable ?? true;
		if (_style.HasValue)
		{
			SetStyle(StyleNormal, _style.Value);
		}
	}

	public override void OnSaveInstanceState(Bundle outState)
	{
		base.OnSaveInstanceState(outState);

		// Absent values are not written, so the ContainsKey checks in OnCreate bring them back as
		// null rather than 0.
		if (_layout.HasValue)
		{
			outState.PutInt("solmetix.sheet.layout", _layout.Value);
		}
		if (_style.HasValue)
		{
			outState.PutInt("solmetix.sheet.style", _style.Value);
		}
		outState.PutBoolean("solmetix.sheet.cancelable", _options?.IsCancelable ?? true);
		if (_options?.PreferredWidth is double preferredWidth)
		{
			outState.PutDouble("solmetix.sheet.width", preferredWidth);
		}
	}

	public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
	{
		// A custom layout needs a view with id bottomsheet_fragment, because OnViewCreated places
		// the page into that container.
		return inflater.Inflate(_layout ?? Resource.Layout.Layout_SolmeTix_BottomSheet, container, false);
	}

	public override void OnViewCreated(View view, Bundle savedInstanceState)
	{
		base.OnViewCreated(view, savedInstanceState);

		if (_childFragment == null)
		{
			return;
		}

		var childFragmentTransaction = ChildFragmentManager.BeginTransaction();
		childFragmentTransaction.Replace(Resource.Id.bottomsheet_fragment, _childFragment, _tag);
		// CommitAllowingStateLoss lets the insertion go through even if the fragment's state has
		// already been saved, instead of throwing.
		childFragmentTransaction.CommitAllowingStateLoss();
	}

	public override global::Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
	{
		var dialog = new ModalBottomSheetDialog(RequireContext(), Theme);
		dialog.SetBackAction(OnBackAction);

		dialog.SetCancelable(Cancelable);
		dialog.SetCanceledOnTouchOutside(Cancelable);

		// The width is in dp and defaults to 640. It is applied when the options set a width, or
		// when the behaviour has no maximum width (a negative value). For example, a width of 400
		// at density 2.625 gives 1050 px.
		var resourcePreferredWidth = _options?.PreferredWidth ?? 640;
		if (_options?.PreferredWidth.HasValue == true || dialog.Behavior.MaxWidth < 0)
		{
			dialog.Behavior.MaxWidth = (int)Math.Round(resourcePreferredWidth * Resources.DisplayMetrics.Density);
		}
		dialog.Behavior.FitToContents = true;
		// A cancelable sheet can be swiped away and skips the collapsed state when hidden. A
		// non-cancelable sheet can be neither hidden nor dragged.
		dialog.Behavior.Hideable = Cancelable;
		dialog.Behavior.SkipCollapsed = true;
		if (!Cancelable)
		{
			dialog.Behavior.Draggable = false;
		}

		// The keyboard starts hidden, and the window resizes when it opens so the sheet content
		// stays visible.
		dialog.Window?.SetSoftInputMode(SoftInput.StateHidden | SoftInput.AdjustResize);

		dialog.SetOnShowListener(this);

		return dialog;
	}

	/// <summary>
	/// Back first pops the page back stack inside the sheet. Only at the root is the sheet
	/// dismissed, and only if it is cancelable, so a non-cancelable root sheet ignores back.
	/// </summary>
	private void OnBackAction(ModalBottomSheetDialog dialog)
	{
		if (ChildFragmentManager == null || ChildFragmentManager.BackStackEntryCount == 0)
		{
			if (Cancelable)
			{
				Dismiss();
			}
		}
		else
		{
			ChildFragmentManager.PopBackStack();
		}
	}

	public void OnShow(IDialogInterface dialog)
	{
		// Posting to the main looper moves the lookup to a later main-thread message, after this
		// callback returns. The standard design_bottom_sheet frame is then found and expanded; if
		// it is missing, nothing changes.
		new Handler(global::Android.OS.Looper.MainLooper).Post(() =>
		{
			global::Android.Widget.FrameLayout bottomSheet =
				(dialog as BottomSheetDialog)
					?.FindViewById<global::Android.Views.View>(Resource.Id.design_bottom_sheet)
				as global::Android.Widget.FrameLayout;

			if (bottomSheet == null) return;
			
			var behavior = BottomSheetBehavior.From(bottomSheet);
			behavior.State = BottomSheetBehavior.StateExpanded;
		});
	}
}
