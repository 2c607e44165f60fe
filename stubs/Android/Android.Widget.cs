// Stand-in for Android.Widget, not the real platform.
using Android.Views;

namespace Android.Widget;

public class FrameLayout : ViewGroup
{
	public int LayoutResourceId { get; init; }
}
