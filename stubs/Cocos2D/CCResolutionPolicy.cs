// Stand-in for Cocos2D-XNA's CCResolutionPolicy (recorded by CCDrawManager.SetDesignResolutionSize).
namespace Cocos2D
{
	public enum CCResolutionPolicy
	{
		ExactFit,
		NoBorder,
		ShowAll
	}
}
