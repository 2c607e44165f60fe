/*
 * Checks the bottom sheet navigation service against the Android stubs. Each test builds an
 * activity on a 2.0-density screen with a recording view model, registers the module and resolves
 * a service, then reads the activity's fragment manager, its one sheet fragment and that sheet's
 * dialog and behavior. Parallel runs are off because Service<T> keeps each factory in a static
 * field that every test shares.
 */
using System;
using System.Linq;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using Google.Android.Material.BottomSheet;
using SolmeTix;
using SolmeTix.Extended.Android;
using SolmeTix.Extended.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolmeTix.BottomSheet.Android.Tests;

public class BottomSheetNavigationServiceTests : IDisposable
{
	private const int StyleId = 0x7f110001;
	private const int LayoutId = 0x7f0c0009;

	private readonly ActivityVM _viewModel = new ActivityVM();
	private readonly BindableActivity _activity;
	private readonly GlobalNavigationManager _navigation;
	private readonly IBottomSheetNavigationService _service;

	public BottomSheetNavigationServiceTests()
	{
		new AndroidBottomSheetModule().RegisterServices(new CompositionBatch());
		_activity = new BindableActivity { ViewModel = _viewModel };
		_activity.Resources.DisplayMetrics.Density = 2;
		_navigation = new GlobalNavigationManager { CurrentView = _activity };
		_service = Service<IBottomSheetNavigationService>.GetInstance();
	}

	/// <summary>
	/// Registering null makes HasEntry false again, so a stylization set by one test cannot reach
	/// the next.
	/// </summary>
	public void Dispose() => Service<IBottomSheetStylizationService>.Register(null);

	/// <summary>
	/// Single throws unless exactly one sheet sits in the activity's manager, so each use also
	/// checks that.
	/// </summary>
	private ModalBottomSheetDialogFragment Sheet => _activity.SupportFragmentManager.Fragments.OfType<ModalBottomSheetDialogFragment>().Single();

	private ModalBottomSheetDialog Dialog => (ModalBottomSheetDialog)Sheet.Dialog;

	/// <summary>
	/// A width of 400 dp at density 2 is expected as an 800 px max width.
	/// </summary>
	private void StylizeNonCancelable() => new CompositionBatch().Register<IBottomSheetStylizationService>(() => new Stylization(new BottomSheetConfiguration
	{
		BottomSheetStyleId = StyleId,
		BottomSheetLayoutId = LayoutId,
		Options = new BottomSheetOptions { IsCancelable = false, PreferredWidth = 400 }
	}));

	[Fact]
	public void ModuleRegistersNavigationServiceBuiltAnewOnEachResolve()
	{
		Assert.IsType<BottomSheetNavigationService>(_service);
		// This is not the same instance, because Service<T> calls the factory anew on each
		// GetInstance.
		Assert.NotSame(_service, Service<IBottomSheetNavigationService>.GetInstance());
	}

	[Fact]
	public void OpenNewBottomSheetWithoutStylizationShowsDefaultSheetExpanded()
	{
		_service.OpenNewBottomSheet<PageA>(_navigation, bundle => bundle["id"] = "7");

		// The sheet's tag is the page tag with a prefix, and the page tag is the view model's type
		// name.
		Assert.Equal("BottomSheet_PageA", Sheet.Tag);
		var page = Assert.Single(Sheet.ChildFragmentManager.Fragments);
		Assert.Equal("PageA", page.Tag);
		Assert.Equal("7", page.Arguments.GetString("id"));
		// Without stylization, the sheet view is expected to come from the library's own layout
		// id.
		Assert.Equal(Resource.Layout.Layout_SolmeTix_BottomSheet, ((FrameLayout)Sheet.View).LayoutResourceId);
		Assert.True(Dialog.IsShowing);
		Assert.Equal(0, Dialog.ThemeResId);
		// The 640 dp default times density 2 gives 1280 px.
		Assert.Equal(1280, Dialog.Behavior.MaxWidth);
		Assert.Equal(BottomSheetBehavior.StateExpanded, Dialog.Behavior.State);
	}

	[Fact]
	public void OpenNewBottomSheetWithStylizationAppliesStyleLayoutWidthAndCancelability()
	{
		StylizeNonCancelable();

		_service.OpenNewBottomSheet<PageA>(_navigation);

		Assert.Equal(StyleId, Dialog.ThemeResId);
		Assert.Equal(LayoutId, ((FrameLayout)Sheet.View).LayoutResourceId);
		Assert.Equal(800, Dialog.Behavior.MaxWidth);
		Assert.False(Sheet.Cancelable || Dialog.Cancelable || Dialog.CanceledOnTouchOutside);
		Assert.False(Dialog.Behavior.Hideable || Dialog.Behavior.Draggable);
	}

	[Fact]
	public void NavigationWithoutFittingActivityThrows()
	{
		_navigation.CurrentView = new global::Android.Content.Context();
		// Assert.Throws matches the exact type, so a plain Exception is expected, not a subclass
		// such as InvalidCastException.
		Assert.Throws<Exception>(() => _service.OpenNewBottomSheet<PageA>(_navigation));
		Assert.Throws<Exception>(() => _service.CloseAndShowNewBottomSheet<PageA>(_navigation));
		Assert.Throws<Exception>(() => _service.CloseAndShowView<PageA>(_navigation, false));
		// CloseBottomSheet is expected to throw even for an AppCompatActivity that is not a
		// BindableActivity.
		_navigation.CurrentView = new AppCompatActivity();
		Assert.Throws<Exception>(() => _service.CloseBottomSheet(_navigation));
	}

	[Fact]
	public void CloseAndShowNewBottomSheetOpensASheetThenSwapsIt()
	{
		_service.CloseAndShowNewBottomSheet<PageA>(_navigation);
		var oldDialog = Dialog;

		_service.CloseAndShowNewBottomSheet<PageB>(_navigation);

		Assert.Equal("BottomSheet_PageB", Sheet.Tag);
		Assert.Equal("PageB", Assert.Single(Sheet.ChildFragmentManager.Fragments).Tag);
		Assert.False(oldDialog.IsShowing);
	}

	[Fact]
	public void CloseAndShowViewWithoutASheetShowsThePageAndANewSheetLeavesItInPlace()
	{
		_service.CloseAndShowView<PageA>(_navigation, false);

		_service.CloseAndShowNewBottomSheet<PageB>(_navigation);

		// The sheet is added beside the page instead of replacing it, and the list keeps insertion
		// order.
		Assert.Equal(new[] { "PageA", "BottomSheet_PageB" }, _activity.SupportFragmentManager.Fragments.Select(fragment => fragment.Tag));
	}

	/// <summary>
	/// With addToBackStack, the page replace pushes one back stack entry; without it, none.
	/// </summary>
	[Theory]
	[InlineData(true, 1)]
	[InlineData(false, 0)]
	public void CloseAndShowViewClosesTheSheetAndShowsThePage(bool addToBackStack, int backStackEntryCount)
	{
		_service.OpenNewBottomSheet<PageA>(_navigation);

		_service.CloseAndShowView<PageB>(_navigation, addToBackStack, bundle => bundle["id"] = "9");

		var page = Assert.Single(_activity.SupportFragmentManager.Fragments);
		Assert.Equal("PageB", page.Tag);
		Assert.Equal("9", page.Arguments.GetString("id"));
		Assert.Equal(backStackEntryCount, _activity.SupportFragmentManager.BackStackEntryCount);
	}

	[Fact]
	public void CloseBottomSheetReturnsResultsToTheActivityViewModel()
	{
		_service.OpenNewBottomSheet<PageA>(_navigation);

		_service.CloseBottomSheet(_navigation, bundle => bundle["result"] = "ok");

		Assert.Empty(_activity.SupportFragmentManager.Fragments);
		Assert.Equal("ok", _viewModel.Returned["result"]);
	}

	[Fact]
	public void CloseBottomSheetWithoutSheetOrFillerReturnsNothing()
	{
		_service.CloseBottomSheet(_navigation);

		Assert.Empty(_activity.SupportFragmentManager.Fragments);
		// With no sheet and no filler, ReturnArguments is expected not to run, so Returned stays
		// null.
		Assert.Null(_viewModel.Returned);
	}

	[Fact]
	public void BackPopsThePageBackStackThenClosesACancelableSheet()
	{
		_service.OpenNewBottomSheet<PageA>(_navigation);
		var dialog = Dialog;
		// A detail page with a back stack entry in the sheet's child manager gives the first back
		// press something to pop.
		Sheet.ChildFragmentManager.BeginTransaction().Replace(Resource.Id.bottomsheet_fragment, new Fragment(), "detail").AddToBackStack(null).Commit();

		// The stub Dialog would dismiss at once here, so the dialog staying open means
		// ModalBottomSheetDialog pops the child stack first.
		dialog.OnBackPressed();
		Assert.Equal("PageA", Assert.Single(Sheet.ChildFragmentManager.Fragments).Tag);
		Assert.True(dialog.IsShowing);

		// With that stack empty, the second press closes the sheet and removes its fragment from
		// the activity.
		dialog.OnBackPressed();
		Assert.Empty(_activity.SupportFragmentManager.Fragments);
		Assert.False(dialog.IsShowing);
	}

	[Fact]
	public void BackLeavesANonCancelableSheetOpen()
	{
		StylizeNonCancelable();
		_service.OpenNewBottomSheet<PageA>(_navigation);

		Dialog.OnBackPressed();

		Assert.True(Dialog.IsShowing);
	}

	[Fact]
	public void RecreationKeepsTheSheetSettingsAndItsPage()
	{
		StylizeNonCancelable();
		_service.OpenNewBottomSheet<PageA>(_navigation, bundle => bundle["id"] = "7");
		var before = Sheet;
		// With stylization cleared, the settings checked below can only come from what the sheet
		// kept across recreation.
		Service<IBottomSheetStylizationService>.Register(null);

		_activity.Recreate();

		Assert.NotSame(before, Sheet);
		Assert.Equal(StyleId, Dialog.ThemeResId);
		Assert.Equal(LayoutId, ((FrameLayout)Sheet.View).LayoutResourceId);
		Assert.False(Sheet.Cancelable || Dialog.Cancelable);
		Assert.Equal(800, Dialog.Behavior.MaxWidth);
		Assert.Equal("7", Assert.Single(Sheet.ChildFragmentManager.Fragments).Arguments.GetString("id"));
		Assert.True(Dialog.IsShowing);
	}

	/// <summary>
	/// GetPageViewModelName uses Type.Name, so these nested classes give the tags PageA and PageB
	/// without the outer class name.
	/// </summary>
	public class PageA : ExtendedPageVM { }

	public class PageB : ExtendedPageVM { }

	private class ActivityVM : ExtendedPageVM
	{
		public IPageVMBundle Returned { get; private set; }
		public override void ReturnArguments(IPageVMBundle bundle) => Returned = bundle;
	}

	private class Stylization(BottomSheetConfiguration configuration) : IBottomSheetStylizationService
	{
		public BottomSheetConfiguration GetBottomSheetConfiguration() => configuration;
	}
}
