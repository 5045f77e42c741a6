// Stand-in for Cocos2D-XNA's CCSprite: a node showing a sprite frame (kept, never drawn).
namespace Cocos2D
{
	public class CCSprite : CCNodeRGBA
	{
		private CCSpriteFrame MyDisplayFrame;
		private bool MyFlipX;

		public CCSprite()
		{
			AnchorPoint = new CCPoint(0.5f, 0.5f);
			BlendFunc = CCBlendFunc.AlphaBlend;
			IsAntialiased = true;
		}

		public CCSprite(CCSpriteFrame spriteFrame) : this() { InitWithSpriteFrame(spriteFrame); }

		public CCSprite(CCTexture2D texture) : this() { InitWithTexture(texture, new CCRect(0, 0, texture.ContentSize.Width, texture.ContentSize.Height)); }

		public CCSprite(CCTexture2D texture, CCRect rect) : this() { InitWithTexture(texture, rect); }

		public CCSprite(string fileName) : this(CCTextureCache.SharedTextureCache.AddImage(fileName)) { }

		protected bool InitWithSpriteFrame(CCSpriteFrame spriteFrame)
		{
			if (spriteFrame == null)
			{
				return false;
			}
			DisplayFrame = spriteFrame;
			return true;
		}

		private void InitWithTexture(CCTexture2D texture, CCRect rect) { DisplayFrame = new CCSpriteFrame(texture, rect); }

		public CCSpriteFrame DisplayFrame
		{
			get { return MyDisplayFrame; }
			set
			{
				MyDisplayFrame = value;
				if (value != null)
				{
					Texture = value.Texture;
					TextureRect = value.Rect;
					ContentSize = value.OriginalSize;
				}
			}
		}

		public virtual bool FlipX { get { return MyFlipX; } set { MyFlipX = value; } }
		public bool FlipY { get; set; }
		public bool IsAntialiased { get; set; }
		public CCRect TextureRect { get; set; }
		public CCBlendFunc BlendFunc { get; set; }
		public CCTexture2D Texture { get; set; }
	}
}
