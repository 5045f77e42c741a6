using Microsoft.Xna.Framework;

namespace SlashYourWay
{
	public class Game1 : Game
	{
		GraphicsDeviceManager MyGraphics;

		public Game1()
		{
			MyGraphics = new GraphicsDeviceManager(this);
			MyGraphics.PreferredBackBufferWidth = 1280;
			MyGraphics.PreferredBackBufferHeight = 720;
			Content.RootDirectory = "Content";
			IsMouseVisible = true;
			Components.Add(new AppDelegate(this, MyGraphics));
		}
	}
}
