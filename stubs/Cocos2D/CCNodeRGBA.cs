// Stand-in for Cocos2D-XNA's CCNodeRGBA: a node with an opacity and a colour.
namespace Cocos2D
{
	public class CCNodeRGBA : CCNode, ICCRGBAProtocol
	{
		private byte MyOpacity = 255;
		private CCColor3B MyColor = CCColor3B.White;

		public virtual byte Opacity { get { return MyOpacity; } set { MyOpacity = value; } }
		public virtual CCColor3B Color { get { return MyColor; } set { MyColor = value; } }
	}
}
