// Stand-in for the SolmeTix framework's composition, not the real framework. Each entry is a
// factory, called anew on each resolve.
using System;

namespace SolmeTix;

public abstract class Module
{
	public abstract void RegisterServices(ICompositionBatch batch);
}

public interface ICompositionBatch
{
	void Register<T>(Func<T> factory);
}

public class CompositionBatch : ICompositionBatch
{
	public void Register<T>(Func<T> factory) => Service<T>.Register(factory);
}

public static class Service<T>
{
	private static Func<T> _factory;

	public static void Register(Func<T> factory) => _factory = factory;
	public static bool HasEntry() => _factory != null;
	public static T GetInstance() => _factory != null ? _factory() : throw new InvalidOperationException($"No entry is registered for {typeof(T).Name}");
}
