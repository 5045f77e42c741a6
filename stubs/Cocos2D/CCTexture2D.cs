// Stand-in for Cocos2D-XNA's CCTexture2D: a texture's size, and its MonoGame texture when one was given or a device exists.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Cocos2D
{
	public class CCTexture2D : IDisposable
	{
		private Texture2D MyTexture;
		private bool MyOwnsTexture;

		public CCTexture2D() { ContentSize = new CCSize(CCSpriteFrameCache.PlaceholderSize, CCSpriteFrameCache.PlaceholderSize); }

		public CCSize ContentSize { get; private set; }
		// A blank texture of the placeholder size is made when a graphics device exists and none was given.
		public Texture2D XNATexture
		{
			get
			{
				if (MyTexture == null && CCDrawManager.GraphicsDevice != null)
				{
					MyTexture = new Texture2D(CCDrawManager.GraphicsDevice, (int)ContentSize.Width, (int)ContentSize.Height);
					MyOwnsTexture = true;
				}
				return MyTexture;
			}
		}

		public bool InitWithTexture(Texture2D texture)
		{
			if (texture == null)
			{
				return false;
			}
			MyTexture = texture;
			MyOwnsTexture = false;
			ContentSize = new CCSize(texture.Width, texture.Height);
			return true;
		}

		public void Dispose()
		{
			if (MyOwnsTexture && MyTexture != null)
			{
				MyTexture.Dispose();
			}
			MyTexture = null;
		}
	}
}
