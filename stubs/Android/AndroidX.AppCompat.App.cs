// Stand-in for AndroidX's AppCompatActivity, not the real AndroidX.
using Android.Content;
using AndroidX.Fragment.App;

namespace AndroidX.AppCompat.App;

public class AppCompatActivity : Context
{
	public AppCompatActivity() => SupportFragmentManager = new FragmentManager(this);

	public FragmentManager SupportFragmentManager { get; }

	public void Recreate() => SupportFragmentManager.Recreate();
}
