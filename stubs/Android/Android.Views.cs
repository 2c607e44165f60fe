// Stand-in for Android.Views, not the real platform. The inflater reads no XML: its view records
// the layout resource it stands for.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Widget;

namespace Android.Views;

public class View
{
	public int Id { get; set; }
	public virtual T FindViewById<T>(int id) where T : View => Id == id ? this as T : null;
}

public class ViewGroup : View
{
	private readonly List<View> _children = new();

	public void AddView(View child) => _children.Add(child);
	public override T FindViewById<T>(int id) => base.FindViewById<T>(id) ?? _children.Select(child => child.FindViewById<T>(id)).FirstOrDefault(view => view != null);
}

public class LayoutInflater
{
	public View Inflate(int resource, ViewGroup root, bool attachToRoot) => new FrameLayout { LayoutResourceId = resource };
}

[Flags]
public enum SoftInput { StateHidden = 0x2, AdjustResize = 0x10 }

public class Window
{
	public void SetSoftInputMode(SoftInput mode) { }
}
