// Stand-in for Cocos2D-XNA's CCSpriteFrame: a rectangle of a texture, keeping the name it was looked up by.
namespace Cocos2D
{
	public class CCSpriteFrame
	{
		public CCSpriteFrame(CCTexture2D texture, CCRect rect) : this(texture, rect, null) { }

		public CCSpriteFrame(CCTexture2D texture, CCRect rect, string frameKey)
		{
			Texture = texture;
			Rect = rect;
			FrameKey = frameKey;
		}

		public string FrameKey { get; private set; }
		public CCTexture2D Texture { get; private set; }
		public CCRect Rect { get; private set; }
		public CCRect RectInPixels { get { return Rect; } }
		public CCSize OriginalSize { get { return Rect.Size; } }
		public CCSize OriginalSizeInPixels { get { return Rect.Size; } }
		public override string ToString() { return FrameKey ?? base.ToString(); }
	}
}
