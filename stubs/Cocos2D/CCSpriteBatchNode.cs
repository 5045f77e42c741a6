// Stand-in for Cocos2D-XNA's CCSpriteBatchNode: here only the base of CCLabelBMFont.
namespace Cocos2D
{
	public class CCSpriteBatchNode : CCNode
	{
		public CCSpriteBatchNode() { IsAntialiased = true; }

		public bool IsAntialiased { get; set; }
	}
}
