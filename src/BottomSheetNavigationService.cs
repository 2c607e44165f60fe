/*
 * Turns navigation requests into bottom sheet fragments on the activity that the global navigation
 * manager currently shows. Each opening method builds the page fragment for view model T and fills
 * its arguments from the caller's bundle callback. It reads styling from an
 * IBottomSheetStylizationService only when one is registered. It then wraps the page in a
 * ModalBottomSheetDialogFragment and shows it under a tag derived from the view model name. The
 * close methods dismiss the topmost fragment when it is a sheet. They then either open another
 * sheet, navigate to a full page, or hand result arguments back to the activity's view model.
 */
using System;
using System.Linq;
using AndroidX.Fragment.App;
using SolmeTix;
using SolmeTix.Extended.Core;
using SolmeTix.Extended.Android;
using AndroidX.AppCompat.App;
using Google.Android.Material.BottomSheet;

namespace SolmeTix.BottomSheet.Android;

public class BottomSheetNavigationService : IBottomSheetNavigationService
{
	/// <summary>
	/// Shows the page for T in a new sheet above whatever is already on screen, without dismissing
	/// anything. It throws if the current view is not an AppCompatActivity.
	/// </summary>
	public void OpenNewBottomSheet<T>(
		IGlobalNavigationManager globalNavigationManager,
		Action<IPageVMBundle> inflateBundle = null) where T : ExtendedPageVM, new()
	{
		var currentActivity = globalNavigationManager.CurrentView as AppCompatActivity;
		if (currentActivity is null)
		{
			throw new Exception("There is no any created Activities (global::AndroidX.AppCompat.App.AppCompatActivity) to ensure the navigation call");
		}

		var fragment = (global::AndroidX.Fragment.App.Fragment)AndroidPageHelper.InstantiatePageFragment<T>();
		// The bundle callback fills the page fragment's own arguments, so the page receives them
		// exactly as it would on normal navigation.
		fragment.Arguments = BundleHelper.CreateAndroidBundle(inflateBundle);

		int? styleId = null;
		int? layoutId = null;
		BottomSheetOptions options = null;

		// With no stylization service registered, all three values stay null. The sheet then uses
		// its built-in layout, no custom theme and default options. A service that returns a null
		// configuration has the same effect.
		if (Service<IBottomSheetStylizationService>.HasEntry())
		{
			var stylizationService = Service<IBottomSheetStylizationService>.GetInstance();
			var bottomSheetConfiguration = stylizationService.GetBottomSheetConfiguration();
			styleId = bottomSheetConfiguration?.BottomSheetStyleId;
			layoutId = bottomSheetConfiguration?.BottomSheetLayoutId;
			options = bottomSheetConfiguration?.Options;
		}

		var dialog = new ModalBottomSheetDialogFragment(
			fragment,
			PageHelper.GetPageViewModelName<T>(),
			layoutId,
			styleId,
			options);

		// The fragment manager tag is the page view model name with the prefix BottomSheet_, so
		// every sheet for the same T shares one tag.
		dialog.Show(currentActivity.SupportFragmentManager, "BottomSheet_" + PageHelper.GetPageViewModelName<T>());
	}

	/// <summary>
	/// Works like OpenNewBottomSheet, but first dismisses the topmost sheet so that the new sheet
	/// replaces it instead of stacking on it.
	/// </summary>
	public void CloseAndShowNewBottomSheet<T>(
		IGlobalNavigationManager globalNavigationManager,
		Action<IPageVMBundle> inflateBundle = null) where T : ExtendedPageVM, new()
	{
		var currentActivity = globalNavigationManager.CurrentView as AppCompatActivity;
		if (currentActivity is null)
		{
			throw new Exception("There is no any created Activities (global::AndroidX.AppCompat.App.AppCompatActivity) to ensure the navigation call");
		}

		// Only the most recently added fragment is checked; if it is not a sheet nothing is
		// dismissed.
		var dialogFragment = currentActivity.SupportFragmentManager.Fragments.LastOrDefault() as ModalBottomSheetDialogFragment;
		dialogFragment?.Dismiss();

		var fragment = (global::AndroidX.Fragment.App.Fragment)AndroidPageHelper.InstantiatePageFragment<T>();
		fragment.Arguments = BundleHelper.CreateAndroidBundle(inflateBundle);

		int? styleId = null;
		int? layoutId = null;
		BottomSheetOptions options = null;

		if (Service<IBottomSheetStylizationService>.HasEntry())
		{
			var stylizationService = Service<IBottomSheetStylizationService>.GetInstance();
			var bottomSheetConfiguration = stylizationService.GetBottomSheetConfiguration();
			styleId = bottomSheetConfiguration?.BottomSheetStyleId;
			layoutId = bottomSheetConfiguration?.BottomSheetLayoutId;
			options = bottomSheetConfiguration?.Options;
		}

		var newDialog = new ModalBottomSheetDialogFragment(
			fragment,
			PageHelper.GetPageViewModelName<T>(),
			layoutId,
			styleId,
			options);

		newDialog.Show(currentActivity.SupportFragmentManager, "BottomSheet_" + PageHelper.GetPageViewModelName<T>());
	}

	/// <summary>
	/// Dismisses the topmost sheet and then navigates to T as a full page through the global
	/// manager. addToBackStack selects whether the navigation stack parameters are passed.
	/// </summary>
	public void CloseAndShowView<T>(
		IGlobalNavigationManager globalNavigationManager,
		bool addToBackStack,
		Action<IPageVMBundle> inflateBundle = null,
		bool animated = true) where T : ExtendedPageVM, new()
	{
		var currentActivity = globalNavigationManager.CurrentView as AppCompatActivity;
		if (currentActivity is null)
		{
			throw new Exception("There is no any created Activities (global::AndroidX.AppCompat.App.AppCompatActivity) to ensure the navigation call");
		}

		var dialogFragment = currentActivity.SupportFragmentManager.Fragments.LastOrDefault() as ModalBottomSheetDialogFragment;
		dialogFragment?.Dismiss();

		globalNavigationManager.ShowView<T>(
			addToBackStack ? NavParams.HasNavigationStackParams : NavParams.NotHasNavigationStackParams,
			null,
			inflateBundle,
			animated);
	}

	/// <summary>
	/// Unlike the other methods, this one needs a BindableActivity, because results go to that
	/// activity's view model. It dismisses the top fragment if it is any BottomSheetDialogFragment,
	/// and allows state loss so the call also works after state has been saved.
	/// </summary>
	public void CloseBottomSheet(
		IGlobalNavigationManager globalNavigationManager,
		Action<IPageVMBundle> inflateBundle = null)
	{
		var castedActivity = globalNavigationManager.CurrentView as BindableActivity;
		if (castedActivity is null)
		{
			throw new Exception("There is no any created Activities (global::AndroidX.AppCompat.App.AppCompatActivity) to ensure the navigation call");
		}

		(castedActivity.SupportFragmentManager.Fragments.LastOrDefault() as BottomSheetDialogFragment)?.DismissAllowingStateLoss();

		ReturnBundleToCurrentActivity(castedActivity, inflateBundle);
	}

	/// <summary>
	/// Does nothing when the activity or its view model is null. Arguments are returned only when
	/// the caller supplied a bundle callback, so closing without one sends nothing back.
	/// </summary>
	private void ReturnBundleToCurrentActivity(BindableActivity activity, Action<IPageVMBundle> inflateBundle)
	{
		if (activity == null) return;

		var viewModel = activity.ViewModel;
		if (viewModel == null) return;

		var bundle = BundleHelper.CreateBundle(inflateBundle);
		if (inflateBundle != null)
		{
			viewModel.ReturnArguments(bundle);
		}
	}
}
