// Stand-in for AndroidX's fragments, not the real AndroidX. It plays the host's part too: an added
// fragment is attached, created, given its dialog and view, and a dialog is shown; transactions run
// at once. Recreate does what a configuration change does: each fragment saves its state and is
// replaced by a new instance that keeps the old one's arguments and child fragments.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App;

public class Fragment
{
	public Bundle Arguments { get; set; }
	public string Tag { get; private set; }
	public View View { get; private set; }
	public FragmentManager ChildFragmentManager { get; internal set; }
	public Resources Resources => RequireContext().Resources;
	internal FragmentManager ParentFragmentManager { get; private set; }
	internal int ContainerViewId { get; private set; }

	public Context RequireContext() => ParentFragmentManager?.Context ?? throw new InvalidOperationException($"Fragment {this} not attached to a context.");
	public virtual void OnCreate(Bundle savedInstanceState) { }
	public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
	public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
	public virtual void OnSaveInstanceState(Bundle outState) { }

	internal void Attach(FragmentManager fragmentManager, int containerViewId, string tag)
	{
		ParentFragmentManager = fragmentManager;
		ContainerViewId = containerViewId;
		Tag = tag;
		ChildFragmentManager ??= new FragmentManager(fragmentManager.Context);
	}

	internal virtual void Create(Bundle savedInstanceState)
	{
		OnCreate(savedInstanceState);
		CreateView(savedInstanceState);
	}

	internal void CreateView(Bundle savedInstanceState)
	{
		View = OnCreateView(new LayoutInflater(), null, savedInstanceState);
		if (View != null) OnViewCreated(View, savedInstanceState);
	}
}

public class DialogFragment : Fragment
{
	public const int StyleNormal = 0;

	/// <summary>
	/// This is a plain flag here, whereas AndroidX's DialogFragment also passes the value on to its
	/// dialog, which this stub never does.
	/// </summary>
	public bool Cancelable { get; set; } = true;
	public int Theme { get; private set; }
	public Dialog Dialog { get; private set; }

	/// <summary>
	/// The style is dropped here, whereas AndroidX keeps it and uses it when setting up the
	/// dialog's window.
	/// </summary>
	public void SetStyle(int style, int theme) => Theme = theme;
	public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(RequireContext(), Theme);
	public void Show(FragmentManager manager, string tag) => manager.Add(this, 0, tag, null);
	public void Dismiss() { Dialog?.Dismiss(); ParentFragmentManager?.Remove(this); }
	public void DismissAllowingStateLoss() => Dismiss();

	internal override void Create(Bundle savedInstanceState)
	{
		OnCreate(savedInstanceState);
		Dialog = OnCreateDialog(savedInstanceState);
		CreateView(savedInstanceState);
		if (View != null) Dialog.SetContentView(View);
		Dialog.Show();
	}
}

public class FragmentManager
{
	private readonly List<Fragment> _fragments = new();
	private readonly Stack<Action> _backStack = new();

	internal FragmentManager(Context context) => Context = context;

	internal Context Context { get; }
	public IList<Fragment> Fragments => _fragments.AsReadOnly();
	public int BackStackEntryCount => _backStack.Count;

	public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
	/// <summary>
	/// Popping runs at once here, whereas AndroidX's PopBackStack is asynchronous.
	/// </summary>
	public void PopBackStack() { if (_backStack.Count > 0) _backStack.Pop()(); }

	internal void Add(Fragment fragment, int containerViewId, string tag, Bundle savedInstanceState)
	{
		fragment.Attach(this, containerViewId, tag);
		_fragments.Add(fragment);
		fragment.Create(savedInstanceState);
	}

	/// <summary>
	/// Removal only drops the fragment from the list, whereas AndroidX would also destroy it and,
	/// for a dialog fragment, dismiss its dialog.
	/// </summary>
	internal void Remove(Fragment fragment) => _fragments.Remove(fragment);

	internal void Replace(int containerViewId, Fragment fragment, string tag, bool addToBackStack)
	{
		var replaced = _fragments.Where(added => added.ContainerViewId == containerViewId).ToList();
		replaced.ForEach(Remove);
		Add(fragment, containerViewId, tag, null);
		if (addToBackStack) _backStack.Push(() => { Remove(fragment); _fragments.AddRange(replaced); });
	}

	internal void Recreate()
	{
		for (var i = 0; i < _fragments.Count; i++)
		{
			var old = _fragments[i];
			var savedInstanceState = new Bundle();
			old.OnSaveInstanceState(savedInstanceState);
			(old as DialogFragment)?.Dialog?.Dismiss();
			var fragment = (Fragment)Activator.CreateInstance(old.GetType());
			fragment.Arguments = old.Arguments;
			fragment.ChildFragmentManager = old.ChildFragmentManager;
			_fragments[i] = fragment;
			fragment.Attach(this, old.ContainerViewId, old.Tag);
			fragment.Create(savedInstanceState);
		}
	}
}

public class FragmentTransaction
{
	private readonly FragmentManager _manager;
	private int _containerViewId;
	private Fragment _fragment;
	private string _tag;
	private bool _addToBackStack;

	internal FragmentTransaction(FragmentManager manager) => _manager = manager;

	public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { (_containerViewId, _fragment, _tag) = (containerViewId, fragment, tag); return this; }
	public FragmentTransaction AddToBackStack(string name) { _addToBackStack = true; return this; }
	public int Commit() { _manager.Replace(_containerViewId, _fragment, _tag, _addToBackStack); return 0; }
	public int CommitAllowingStateLoss() => Commit();
}
