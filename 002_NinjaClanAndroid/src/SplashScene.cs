/*
 * Plays a short logo animation and then switches to the next scene. The constructor loads the
 * sprite sheet, builds every sprite in its starting pose, and schedules AnimateItems 0.1 seconds
 * later. AnimateItems starts timed actions on each node. The black foreground's sequence ends by
 * calling AnimationPart1Finished, which hides the sprites and hands off to AnimationPart2Finished
 * to replace the scene. Cleanup removes the sheet's texture from the shared cache.
 */
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
    public class SplashScene : CCScene
    {
        CCLayer MyItemsLayer;
		CCLayerColor MyForeground;
		CCSprite MyLogoCSprite, MyLogoMSprite, MyLogoESprite, MyTextSprite;

        public SplashScene()
        {
            AnchorPoint = CCPoint.Zero;
            Position = CCPoint.Zero;
			Scale = General.ScreenScale;

			// The frames must be in the shared cache before CreateItems looks them up by name.
			CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("SplashSheet.plist");

			CreateItems();
			ScheduleOnce(AnimateItems, 0.1f);
        }
		
        void CreateItems()
		{
			MyItemsLayer = new CCLayer();
			AddChild(MyItemsLayer);
			
			MyLogoCSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Melvilia_C.png"));
			MyLogoMSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Melvilia_M.png"));
			MyLogoESprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Melvilia_E.png"));
			MyTextSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Melvilia_Text.png"));

			// MyLogoCSprite starts one screen width left of its resting spot. With width W and
			// middle-piece width m it starts at -W/2 - m/2, and the move-by of W+10 brings it to
			// W/2 - m/2 + 10, on the row y = H/2 + text height.
			MyLogoCSprite.Position = new CCPoint(-General.ScreenSize.Width / 2.0f -  MyLogoMSprite.ContentSize.Width / 2.0f, General.ScreenSize.Height / 2.0f + MyTextSprite.ContentSize.Height);
			MyLogoCSprite.IsAntialiased = false;
			MyItemsLayer.AddChild(MyLogoCSprite);
			
			// This is the mirror image: starting at 3W/2 + m/2 and moving by -W-10 leaves the
			// sprite at W/2 + m/2 - 10.
			MyLogoESprite.Position = new CCPoint(General.ScreenSize.Width * 3.0f / 2.0f +  MyLogoMSprite.ContentSize.Width / 2.0f, General.ScreenSize.Height / 2.0f + MyTextSprite.ContentSize.Height);
			MyLogoESprite.IsAntialiased = false;
			MyItemsLayer.AddChild(MyLogoESprite);
			
			// The sprite starts one screen height above its resting spot, and the move-by of -H
			// brings it down to y = H/2 + text height.
			MyLogoMSprite.Position = new CCPoint(General.ScreenSize.Width / 2.0f, General.ScreenSize.Height * 3.0f / 2.0f + MyTextSprite.ContentSize.Height);
			MyLogoMSprite.IsAntialiased = false;
			MyItemsLayer.AddChild(MyLogoMSprite);
			
			
			MyTextSprite.Position = new CCPoint(General.ScreenSize.Width / 2.0f, General.ScreenSize.Height / 2.0f - MyLogoMSprite.ContentSize.Height / 2.0f - MyTextSprite.ContentSize.Height);
			MyTextSprite.IsAntialiased = false;
			MyTextSprite.Opacity = 0;
			// The text is added to the scene rather than to MyItemsLayer, so the layer's shake
			// leaves it still. It starts fully transparent and is faded in later.
			AddChild(MyTextSprite);
			
			// This black overlay stays hidden and transparent until the closing fade, which covers
			// the screen before the scene switch.
			MyForeground = new CCLayerColor (new CCColor4B(0, 0, 0, 255));
			MyForeground.Opacity = 0;
			MyForeground.Visible = false;
			AddChild(MyForeground);
			
			//Preload sound
			CCSimpleAudioEngine.SharedEngine.PreloadEffect("PunchHit2");
		}
		
        void AnimateItems(float dt)
        {
			// Every logo move lasts 0.5 seconds, so the three pieces meet at 0.5 seconds. The text
			// fade, the layer shake and the sound are all delayed by the same 0.5 seconds.
			CNEaseSineOut part1CS = new CNEaseSineOut(new CCMoveBy(0.5f, new CCPoint(General.ScreenSize.Width + 10.0f, 0.0f)));
			CNEaseSineOut part2CS = new CNEaseSineOut(new CCRotateBy(1.0f, -10.0f));
			CNEaseSineOut part3CS = new CNEaseSineOut(new CCMoveBy(1.0f, new CCPoint(-10.0f, 0.0f)));
			// The 10-second drifts never finish, because the scene is replaced about 3 seconds in.
			CCMoveBy part4CS = new CCMoveBy(10.0f, new CCPoint(-10.0f, 0.0f));
			MyLogoCSprite.RunAction(new CCSequence(part1CS, new CCSpawn(part2CS, part3CS, part4CS)));
			
			
			CNEaseSineOut part1M = new CNEaseSineOut(new CCMoveBy(0.5f, new CCPoint(0.0f, -General.ScreenSize.Height)));
			CNEaseSineOut part2M = new CNEaseSineOut(new CCRotateBy(1.0f, 20.0f));
			CCRotateBy part3M = new CCRotateBy(10.0f, 20.0f);
			MyLogoMSprite.RunAction(new CCSequence(part1M, part2M, part3M));
			
			CNEaseSineOut part1ES = new CNEaseSineOut(new CCMoveBy(0.5f, new CCPoint(-General.ScreenSize.Width - 10.0f, 0.0f)));
			CNEaseSineOut part2ES = new CNEaseSineOut(new CCRotateBy(1.0f, 10.0f));
			CNEaseSineOut part3ES = new CNEaseSineOut(new CCMoveBy(1.0f, new CCPoint(10.0f, 0.0f)));
			CCMoveBy part4ES = new CCMoveBy(10.0f, new CCPoint(10.0f, 0.0f));
			MyLogoESprite.RunAction(new CCSequence(part1ES, new CCSpawn(part2ES, part3ES, part4ES)));
			
			CCDelayTime part1T = new CCDelayTime(0.5f);
			CCFadeTo part2T = new CCFadeTo(1.0f, 255);
			MyTextSprite.RunAction(new CCSequence(part1T, part2T));
			
			CCDelayTime part1DT = new CCDelayTime(0.5f);
			CNShake part2DT = new CNShake (0.25f, 2.0f);
			MyItemsLayer.RunAction(new CCSequence(part1DT, part2DT));
					
			// After 2.5 seconds the overlay is shown and fades to opaque over 0.5 seconds. The
			// callback then runs at 3.0 seconds, which is 3.1 seconds after construction.
			CCDelayTime part1III = new CCDelayTime(2.5f);
			CCShow part2III = new CCShow();
			CCFadeTo part3III = new CCFadeTo(0.5f, 255);
			CCCallFuncN part4III = new CCCallFuncN(AnimationPart1Finished);
			MyForeground.RunAction(new CCSequence(part1III, part2III, part3III, part4III));
			
			if (Settings.PlaySound)
			{
				// This sets the effects volume on the shared engine, so it stays at 0.25 for later
				// effects too.
				CCSimpleAudioEngine.SharedEngine.EffectsVolume = 0.25f;
				CCDelayTime part1Sound = new CCDelayTime(0.5f);
				CNPlaySound part2Sound = new CNPlaySound("PunchHit2", Settings.PlaySound, -1);
				RunAction(new CCSequence(part1Sound, part2Sound));
			}
		}
		
		/// <summary>
		/// Hides every sprite and the overlay, then goes straight to the scene switch.
		/// </summary>
		void AnimationPart1Finished (CCNode sender)
		{
			MyLogoCSprite.Visible = false;
			MyLogoMSprite.Visible = false;
			MyLogoESprite.Visible = false;
			MyTextSprite.Visible = false;
			MyForeground.Visible = false;
            AnimationPart2Finished(sender);
		}

		void AnimationPart2Finished (CCNode sender)
		{
			// An online game invitation sends the player to MenuScene; otherwise IntroScene
			// follows.
			if (CNOnlineManager.IsInvitedToGame)
			{
				CCDirector.SharedDirector.ReplaceScene(new MenuScene());
			}
			else
			{
				CCDirector.SharedDirector.ReplaceScene(new IntroScene());
			}
		}
		
		public override void Cleanup ()
		{
			base.Cleanup ();

			// Base cleanup runs first, then the splash texture is dropped from the shared cache,
			// so it does not stay loaded after the scene is gone.
			CCTextureCache.SharedTextureCache.RemoveTextureForKey("SplashSheet.png");
		}
	}
}
