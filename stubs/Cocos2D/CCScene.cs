// Stand-in for Cocos2D-XNA's CCScene: the root of a node tree run by CCDirector.
namespace Cocos2D
{
	public class CCScene : CCNode
	{
		public CCScene()
		{
			AnchorPoint = new CCPoint(0.5f, 0.5f);
			IgnoreAnchorPointForPosition = true;
			ContentSize = CCDirector.SharedDirector.WinSize;
		}
	}
}
