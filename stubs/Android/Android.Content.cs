// Stand-in for Android.Content, not the real platform.
namespace Android.Content;

public class Context
{
	public Resources Resources { get; } = new Resources();
}

public class Resources
{
	public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
}

public class DisplayMetrics
{
	public float Density { get; set; } = 1;
}

/// <summary>
/// Unlike Android's DialogInterface, this declares no Cancel or Dismiss.
/// </summary>
public interface IDialogInterface { }

public interface IDialogInterfaceOnShowListener
{
	void OnShow(IDialogInterface dialog);
}

public interface IDialogInterfaceOnCancelListener { }
