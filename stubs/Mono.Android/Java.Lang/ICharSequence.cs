// Stand-in for Mono.Android's Java.Lang.ICharSequence (java/lang/CharSequence).
using Android.Runtime;

namespace Java.Lang
{
	[Register("java/lang/CharSequence", "", "Java.Lang.String")]
	public interface ICharSequence : IJavaObject
	{
	}
}
