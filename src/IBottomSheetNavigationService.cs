/*
 * Declares the sheet navigation calls: each takes the navigation manager whose current view hosts
 * the sheet, plus an optional callback that fills a string bundle, and page types must derive from
 * ExtendedPageVM and have a parameterless constructor.
 */
using System;
using SolmeTix.Extended.Core;

namespace SolmeTix.BottomSheet.Android;

/// <summary>
/// Opens pages as modal bottom sheets and closes them again.
/// </summary>
public interface IBottomSheetNavigationService
{
	void OpenNewBottomSheet<T>(
		IGlobalNavigationManager globalNavigationManager,
		Action<IPageVMBundle> inflateBundle = null) where T : ExtendedPageVM, new();

	void CloseAndShowNewBottomSheet<T>(
		IGlobalNavigationManager globalNavigationManager,
		Action<IPageVMBundle> inflateBundle = null) where T : ExtendedPageVM, new();

	void CloseAndShowView<T>(
		IGlobalNavigationManager globalNavigationManager,
		bool addToBackStack,
		Action<IPageVMBundle> inflateBundle = null,
		bool animated = true) where T : ExtendedPageVM, new();

	void CloseBottomSheet(
		IGlobalNavigationManager globalNavigationManager,
		Action<IPageVMBundle> inflateBundle = null);
}
