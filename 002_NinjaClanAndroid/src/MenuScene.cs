/*
 * Sets up the mobile game's shared state once, 0.1 seconds after this scene starts ticking, and
 * then replaces itself with a GameScene. It loads the sprite sheets and the English text, picks
 * the ninja character, turns on demo and mobile mode with virtual-gamepad menus, and derives the
 * game area and tile grid from the screen.
 */
using Cocos2D;

namespace SyteVik
{
	public class MenuScene : CCScene
	{
		public MenuScene()
		{
			ScheduleOnce(AdjustGame, 0.1f);
		}

		void AdjustGame(float dt)
		{
			AdManager.Instance.Init();
			CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("TitleSheet.plist");
			CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("CommonSheet.plist");
			CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("MobileUISheet.plist");
			CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("MobileStoreSheet.plist");
			General.SelectedCharacters.Add(0, PlayerTypes.Ninja);
			General.GameAreaScale = General.ScreenScale * 2.5f;

			// ScreenScale cancels out, so the area is ScreenSize / 2.5: 1920x1080 gives 768x432
			// after rounding up, and with a TileCellSize of 16 that is 48x27 tiles.
			General.GameAreaSize = General.ScreenSize * General.ScreenScale / General.GameAreaScale;
			General.GameAreaSize.Width = (float)System.Math.Ceiling(General.GameAreaSize.Width);
			General.GameAreaSize.Height = (float)System.Math.Ceiling(General.GameAreaSize.Height);
			General.TileScreenSize = new CCSize((float)System.Math.Ceiling(General.GameAreaSize.Width / General.TileCellSize),
				(float)System.Math.Ceiling(General.GameAreaSize.Height / General.TileCellSize));

			General.BlackBarDirection = BlackBarDirections.Horizontal;
			Translation.LoadSentences(Languages.English);
			Settings.DemoMode = true;
			General.IsMobileGame = true;
			CNMenuManager.InputType = MenuInputTypes.VirtualGamePad;

			Settings.IsNewGame = !General.HasGameProgress();
			CCDirector.SharedDirector.ReplaceScene(new GameScene());
		}
	}
}
