// Stand-in for Android's Dialog, not the real platform.
using Android.Content;
using Android.Views;

namespace Android.App;

public class Dialog : IDialogInterface
{
	private IDialogInterfaceOnShowListener _onShowListener;

	public Dialog(Context context, int themeResId = 0) => ThemeResId = themeResId;
	protected Dialog(Context context, bool cancelable, IDialogInterfaceOnCancelListener cancelListener) => Cancelable = cancelable;

	public int ThemeResId { get; }
	public bool Cancelable { get; private set; } = true;
	public bool CanceledOnTouchOutside { get; private set; } = true;
	public bool IsShowing { get; private set; }
	public View ContentView { get; private set; }
	public Window Window { get; } = new Window();

	public void SetCancelable(bool cancelable) => Cancelable = cancelable;
	public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;
	public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => _onShowListener = listener;
	public virtual void SetContentView(View view) => ContentView = view;
	public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);
	/// <summary>
	/// Back dismisses directly here, whereas Android's Dialog cancels instead, which also informs
	/// any cancel listener before dismissing.
	/// </summary>
	public virtual void OnBackPressed() { if (Cancelable) Dismiss(); }
	public void Show() { IsShowing = true; _onShowListener?.OnShow(this); }
	public void Dismiss() => IsShowing = false;
}
