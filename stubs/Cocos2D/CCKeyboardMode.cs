// Stand-in for Cocos2D-XNA's CCKeyboardMode: which keyboard callbacks a node gets.
namespace Cocos2D
{
	public enum CCKeyboardMode
	{
		KeyPressed,
		KeyboardState,
		All
	}
}
