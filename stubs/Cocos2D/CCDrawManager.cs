// Stand-in for Cocos2D-XNA's CCDrawManager: holds the graphics device and sprite batch (null without a window, as in tests)
// and the design resolution that CCDirector.WinSize reports.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Cocos2D
{
	public static class CCDrawManager
	{
		private static GraphicsDeviceManager MyGraphics;
		private static CCSize PDesignResolutionSize;

		public static SpriteBatch spriteBatch;

		public static GraphicsDevice GraphicsDevice { get { return MyGraphics != null ? MyGraphics.GraphicsDevice : null; } }
		public static CCResolutionPolicy ResolutionPolicy { get; private set; }
		// The design size if one was set, else the back buffer's size, else 1280 x 720.
		public static CCSize DesignResolutionSize
		{
			get
			{
				if (PDesignResolutionSize.Width > 0 && PDesignResolutionSize.Height > 0)
				{
					return PDesignResolutionSize;
				}
				if (GraphicsDevice != null)
				{
					return new CCSize(GraphicsDevice.PresentationParameters.BackBufferWidth, GraphicsDevice.PresentationParameters.BackBufferHeight);
				}
				return new CCSize(1280, 720);
			}
		}

		// Records the graphics device manager; the device may come later (or never, in tests).
		public static void InitializeDisplay(Game game, GraphicsDeviceManager graphics, DisplayOrientation supportedOrientations) { MyGraphics = graphics; }

		public static void SetDesignResolutionSize(float width, float height, CCResolutionPolicy resolutionPolicy)
		{
			PDesignResolutionSize = new CCSize(width, height);
			ResolutionPolicy = resolutionPolicy;
		}

		// Makes the sprite batch once a device exists.
		internal static void CreateSpriteBatch()
		{
			if (spriteBatch == null && GraphicsDevice != null)
			{
				spriteBatch = new SpriteBatch(GraphicsDevice);
			}
		}
	}
}
