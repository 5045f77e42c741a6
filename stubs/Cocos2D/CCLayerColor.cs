// Stand-in for Cocos2D-XNA's CCLayerColor: a layer filled with a colour (kept, never drawn).
namespace Cocos2D
{
	public class CCLayerColor : CCLayer, ICCRGBAProtocol
	{
		private byte MyOpacity;
		private CCColor3B MyColor;

		public CCLayerColor() : this(new CCColor4B(0, 0, 0, 0)) { }

		public CCLayerColor(CCColor4B color) { InitWithColor(color); }

		public CCLayerColor(CCColor4B color, float width, float height)
		{
			InitWithColor(color);
			ContentSize = new CCSize(width, height);
		}

		public bool InitWithColor(CCColor4B color)
		{
			MyColor = new CCColor3B(color.R, color.G, color.B);
			MyOpacity = color.A;
			ContentSize = CCDirector.SharedDirector.WinSize;
			return true;
		}

		public virtual byte Opacity { get { return MyOpacity; } set { MyOpacity = value; } }
		public virtual CCColor3B Color { get { return MyColor; } set { MyColor = value; } }
	}
}
