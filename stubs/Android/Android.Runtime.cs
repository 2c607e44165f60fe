// Stand-in for Android.Runtime, not the real platform.
namespace Android.Runtime;

public enum JniHandleOwnership { }
