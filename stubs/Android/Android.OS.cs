// Stand-in for Android.OS, not the real platform. With no message loop, Post runs at once.
using System;
using System.Collections.Generic;

namespace Android.OS;

public class Bundle
{
	private readonly Dictionary<string, object> _values = new();

	public bool ContainsKey(string key) => _values.ContainsKey(key);
	public void PutInt(string key, int value) => _values[key] = value;
	public int GetInt(string key) => Get(key, 0);
	public void PutBoolean(string key, bool value) => _values[key] = value;
	public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
	public void PutDouble(string key, double value) => _values[key] = value;
	public double GetDouble(string key) => Get(key, 0d);
	public void PutString(string key, string value) => _values[key] = value;
	public string GetString(string key) => Get<string>(key, null);

	private T Get<T>(string key, T defaultValue) => _values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
}

public class Looper
{
	public static Looper MainLooper { get; } = new Looper();
}

public class Handler
{
	/// <summary>
	/// The looper is ignored here, whereas Android's Handler queues posted work on that looper's
	/// thread.
	/// </summary>
	public Handler(Looper looper) { }
	public bool Post(Action action) { action(); return true; }
}
