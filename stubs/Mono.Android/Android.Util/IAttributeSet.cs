// Stand-in for Mono.Android's Android.Util.IAttributeSet (android/util/AttributeSet).
using Android.Runtime;

namespace Android.Util
{
	[Register("android/util/AttributeSet", "", "")]
	public interface IAttributeSet : IJavaObject
	{
	}
}
