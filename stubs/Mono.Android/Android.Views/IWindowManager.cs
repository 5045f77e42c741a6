// Stand-in for Mono.Android's Android.Views.IWindowManager.
using Android.Runtime;

namespace Android.Views
{
	public interface IWindowManager : IJavaObject
	{
		Display DefaultDisplay { get; }
	}
}
