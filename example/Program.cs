// Plays the host's part: the framework loads the module, and an activity on a 2.0-density screen
// opens, recreates, swaps and closes sheets through the navigation service.
using System;
using System.Linq;
using AndroidX.Fragment.App;
using SolmeTix;
using SolmeTix.BottomSheet.Android;
using SolmeTix.Extended.Android;
using SolmeTix.Extended.Core;

// The module has to register first, because Service<T>.GetInstance on the next line throws while
// no factory is registered.
new AndroidBottomSheetModule().RegisterServices(new CompositionBatch());
var navigationService = Service<IBottomSheetNavigationService>.GetInstance();

var activity = new BindableActivity { ViewModel = new HomeVM() };
// At density 2, the 640 dp default width shows as a max width of 1280 px.
activity.Resources.DisplayMetrics.Density = 2;
var navigation = new GlobalNavigationManager { CurrentView = activity };

navigationService.OpenNewBottomSheet<PageA>(navigation, bundle => bundle["item"] = "42");
Print("1. open A as a sheet");
// Each fragment is replaced by a new instance that keeps its arguments and child fragments, so
// step 2 shows what the sheet restores.
activity.Recreate();
Print("2. recreate the activity");
navigationService.CloseAndShowNewBottomSheet<PageB>(navigation);
Print("3. swap it for B");
// The bundle goes back to HomeVM.ReturnArguments, whose line prints before step 4.
navigationService.CloseBottomSheet(navigation, bundle => bundle["choice"] = "yes");
Print("4. close it with a result");
navigationService.OpenNewBottomSheet<PageA>(navigation);
navigationService.CloseAndShowView<PageB>(navigation, addToBackStack: true);
Print("5. open A, close it to B full screen");

void Print(string step) => Console.WriteLine($"{step}: " + string.Join("; ", activity.SupportFragmentManager.Fragments.Select(Describe).DefaultIfEmpty("no fragment")));

// Single and both casts throw unless the sheet holds exactly one page and its dialog is a
// ModalBottomSheetDialog.
string Describe(Fragment fragment) => fragment is ModalBottomSheetDialogFragment sheet
	? $"sheet {sheet.Tag} holding {Page(sheet.ChildFragmentManager.Fragments.Single())}, showing {sheet.Dialog.IsShowing}, cancelable {sheet.Cancelable}, "
		+ $"theme {sheet.Theme}, max width {((ModalBottomSheetDialog)sheet.Dialog).Behavior.MaxWidth} px, state {((ModalBottomSheetDialog)sheet.Dialog).Behavior.State}"
	: $"{Page(fragment)} full screen";

// GetString gives null for a page opened without an item, and that prints as an empty value.
string Page(Fragment page) => $"{page.Tag} (item={page.Arguments.GetString("item")})";

class HomeVM : ExtendedPageVM
{
	public override void ReturnArguments(IPageVMBundle bundle) => Console.WriteLine("   home view model got: " + string.Join(", ", bundle.Select(entry => $"{entry.Key}={entry.Value}")));
}

class PageA : ExtendedPageVM { }

class PageB : ExtendedPageVM { }
