// Stand-in for Material's bottom sheet, not the real library. A sheet dialog wraps its content in a
// FrameLayout with id design_bottom_sheet, the one view whose behaviour BottomSheetBehavior.From gives.
using System;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using static _Microsoft.Android.Resource.Designer.Resource;

namespace Google.Android.Material.BottomSheet;

public class BottomSheetBehavior
{
	public const int StateExpanded = 3;
	public const int StateCollapsed = 4;

	private static readonly ConditionalWeakTable<View, BottomSheetBehavior> Behaviors = new();

	public int State { get; set; } = StateCollapsed;
	public int MaxWidth { get; set; } = -1;
	public bool FitToContents { get; set; } = true;
	public bool Hideable { get; set; } = true;
	public bool SkipCollapsed { get; set; }
	public bool Draggable { get; set; } = true;

	public static BottomSheetBehavior From(View view) => view.Id == Id.design_bottom_sheet
		? Behaviors.GetValue(view, _ => new BottomSheetBehavior())
		: throw new ArgumentException("The view is not associated with BottomSheetBehavior");
}

public class BottomSheetDialog : Dialog
{
	private readonly FrameLayout _bottomSheet = new FrameLayout { Id = Id.design_bottom_sheet };

	public BottomSheetDialog(Context context) : base(context) { }
	public BottomSheetDialog(Context context, int theme) : base(context, theme) { }
	protected BottomSheetDialog(nint javaReference, JniHandleOwnership transfer) : base(null) { }
	protected BottomSheetDialog(Context context, bool cancelable, IDialogInterfaceOnCancelListener cancelListener) : base(context, cancelable, cancelListener) { }

	public BottomSheetBehavior Behavior => BottomSheetBehavior.From(_bottomSheet);

	public override void SetContentView(View view) { _bottomSheet.AddView(view); base.SetContentView(_bottomSheet); }
}

/// <summary>
/// With no OnCreateDialog override, a plain Dialog results here, whereas Material's version builds
/// a BottomSheetDialog with the fragment's theme.
/// </summary>
public class BottomSheetDialogFragment : DialogFragment
{
	public BottomSheetDialogFragment() { }
	/// <summary>
	/// The layout id is ignored here, whereas in AndroidX the base Fragment inflates it as the
	/// default view.
	/// </summary>
	public BottomSheetDialogFragment(int contentLayoutId) { }
	protected BottomSheetDialogFragment(nint javaReference, JniHandleOwnership transfer) { }
}
