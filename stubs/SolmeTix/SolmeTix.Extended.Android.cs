// Stand-in for the SolmeTix framework's Android part, not the real framework. Page arguments travel
// as strings.
using System;
using Android.OS;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using SolmeTix.Extended.Core;

namespace SolmeTix.Extended.Android;

public class BindableActivity : AppCompatActivity
{
	public ExtendedPageVM ViewModel { get; set; }
}

public static class AndroidPageHelper
{
	public static object InstantiatePageFragment<T>() where T : ExtendedPageVM, new() => new Fragment();
}

public static class BundleHelper
{
	public static IPageVMBundle CreateBundle(Action<IPageVMBundle> inflateBundle)
	{
		var bundle = new PageVMBundle();
		inflateBundle?.Invoke(bundle);
		return bundle;
	}

	public static Bundle CreateAndroidBundle(Action<IPageVMBundle> inflateBundle)
	{
		var bundle = new Bundle();
		foreach (var entry in CreateBundle(inflateBundle))
		{
			bundle.PutString(entry.Key, entry.Value);
		}
		return bundle;
	}
}

public class GlobalNavigationManager : IGlobalNavigationManager
{
	// android.R.id.content, the activity's own content view.
	private const int ContentViewId = 0x01020002;

	public object CurrentView { get; set; }

	public void ShowView<T>(NavParams navParams, object options, Action<IPageVMBundle> inflateBundle, bool animated) where T : ExtendedPageVM, new()
	{
		var fragment = (Fragment)AndroidPageHelper.InstantiatePageFragment<T>();
		fragment.Arguments = BundleHelper.CreateAndroidBundle(inflateBundle);
		var transaction = ((AppCompatActivity)CurrentView).SupportFragmentManager.BeginTransaction().Replace(ContentViewId, fragment, PageHelper.GetPageViewModelName<T>());
		if (navParams == NavParams.HasNavigationStackParams)
		{
			transaction.AddToBackStack(null);
		}
		transaction.Commit();
	}
}
