// Stand-in for Cocos2D-XNA's CCLayer: a full-screen node, positioned by its bottom-left corner.
namespace Cocos2D
{
	public class CCLayer : CCNode
	{
		public CCLayer()
		{
			AnchorPoint = new CCPoint(0.5f, 0.5f);
			IgnoreAnchorPointForPosition = true;
			ContentSize = CCDirector.SharedDirector.WinSize;
		}
	}
}
