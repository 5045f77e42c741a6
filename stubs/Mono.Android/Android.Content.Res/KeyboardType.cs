// Stand-in for Mono.Android's Android.Content.Res.KeyboardType (Configuration.KEYBOARD_* values).
namespace Android.Content.Res
{
	public enum KeyboardType
	{
		Undefined = 0,
		Nokeys = 1,
		Qwerty = 2,
		Twelvekey = 3
	}
}
