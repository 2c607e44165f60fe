// Stand-in for the SolmeTix framework's page view models and navigation, not the real framework.
using System;
using System.Collections.Generic;

namespace SolmeTix.Extended.Core;

public abstract class ExtendedPageVM
{
	public virtual void ReturnArguments(IPageVMBundle bundle) { }
}

public interface IPageVMBundle : IDictionary<string, string> { }

public class PageVMBundle : Dictionary<string, string>, IPageVMBundle { }

public static class PageHelper
{
	public static string GetPageViewModelName<T>() where T : ExtendedPageVM => typeof(T).Name;
}

public enum NavParams { NotHasNavigationStackParams, HasNavigationStackParams }

public interface IGlobalNavigationManager
{
	object CurrentView { get; }
	void ShowView<T>(NavParams navParams, object options, Action<IPageVMBundle> inflateBundle, bool animated) where T : ExtendedPageVM, new();
}
