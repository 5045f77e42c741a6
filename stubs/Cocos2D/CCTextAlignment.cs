// Stand-in for Cocos2D-XNA's CCTextAlignment.
namespace Cocos2D
{
	public enum CCTextAlignment
	{
		Left,
		Center,
		Right
	}
}
