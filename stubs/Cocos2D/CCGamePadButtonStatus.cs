// Stand-in for Cocos2D-XNA's CCGamePadButtonStatus (the game casts 0 to Pressed and 1 to Released).
namespace Cocos2D
{
	public enum CCGamePadButtonStatus
	{
		Pressed = 0,
		Released = 1,
		NotApplicable = 2
	}
}
