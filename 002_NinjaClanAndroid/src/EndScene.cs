/*
 * Plays the end-of-campaign cutscene, then shows looping credits until the player leaves for the
 * menu. The constructor loads sprite sheets and sounds, builds the node tree in PrepareScreen, and
 * schedules RunEndingAnimation. That method sets up a timed sequence: fade in, castle shake and
 * sink, layer drift, then after 10 seconds a slowdown of the looping frame animations, the logo
 * reveal and a darkening fade. When the logo finishes, TheEndLogoIsShown starts the per-frame
 * credits scroll, slides the skip prompts in and out, and sets MyIsReady. MyIsReady gates both
 * input handlers and is cleared on the first skip, so only one fade back to MenuScene can start.
 */
using System;
using System.Collections.Generic;
using Cocos2D;
using CocosDenshion;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SyteVik
{
    public class EndScene : CCScene
    {
        private CCSprite MyCastle;
        private CCSprite MyClouds;
        private CCSprite MySun;
        private CCSprite MyBackground;
        private CCSprite MyBackgroundMask;
        private CCSprite MyForeground;

        private CCLayerColor MyFadeLayer;
        private CCLayerColor MyDarkenLayer;
        private CCLayer MyMainLayer;
        protected CCSprite MyTheEndLogo;
        protected CCSprite MyTheEndGlowLogo;

        private CCLayer MyCreditsScrollLayer;
        /// <summary>
        /// Vertical spacing between credit lines, in design units; it is also the scroll distance
        /// that advances UpdateCreditsScroll by one line.
        /// </summary>
        private const float MyCreditsLineHeight = 12;

        /// <summary>
        /// CCSpeed wrappers let SlowDownAnimations change the playback rate of the endlessly
        /// repeating frame animations while they run.
        /// </summary>
        private CCSpeed MyBackgroundAnimation;
        private CCSpeed MyForegroundAnimation;
        private CCSpeed MyBackgroundMaskAnimation;

        /// <summary>
        /// Id of the looping crumble effect, needed to stop it in ShowTheEndLogo; it is only
        /// assigned when sound is enabled.
        /// </summary>
        private int MyCrumbleSoundId;

        /// <summary>
        /// Stays false until the logo sequence completes and credits start, so early button presses
        /// are ignored; StartMovingBackToMenu sets it back to false so a second press cannot start
        /// another fade.
        /// </summary>
        private bool MyIsReady;

        /// <summary>
        /// The five flare sprites in creation order; RunEndingAnimation uses the list index to
        /// scale each flare's drift.
        /// </summary>
        private List<CCSprite> MyLenses = new List<CCSprite>();

        private CCSprite MySkipButton;
        /// <summary>
        /// Created only when a keyboard is available, so it stays null otherwise and
        /// TheEndLogoIsShown checks for that.
        /// </summary>
        private CCSprite MySkipKey;

        private int MyCurrentLine = -1;

        public EndScene() : base()
        {
            AnchorPoint = CCPoint.Zero;
            Position = CCPoint.Zero;
            // The whole scene is scaled once, so every position inside it uses unscaled design
            // coordinates from General.ScreenSize.
            Scale = General.ScreenScale;

            // Both sheets must be in the frame cache before PrepareScreen looks up frames by name.
            CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("CommonSheet.plist");
            CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("EndingSheet.plist");
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("LavaFlakeRise1");
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("Gong");
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("VolcanoCrumbleLow");

            GamePadEnabled = true;
            KeyboardEnabled = General.KeyboardAvailable;

            PrepareScreen();

            // Until RunEndingAnimation starts, the fade layer added last in PrepareScreen covers
            // the whole scene.
            ScheduleOnce(RunEndingAnimation, 0.1f);
        }

        /// <summary>
        /// Draw order follows add order. The main layer holds sky, sun, clouds, background,
        /// foreground, lenses and the darken layer. Logos, credits, skip prompts and the fade layer
        /// sit directly on the scene above it, with the fade layer topmost.
        /// </summary>
        private void PrepareScreen()
        {
            MyMainLayer = new CCLayer();
            AddChild(MyMainLayer);

            // Background
            CCSprite sky = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ending_SkyGradient.png"));
            sky.AnchorPoint = new CCPoint(0, 1);
            sky.Position = new CCPoint(0, General.ScreenSize.Height);
            sky.IsAntialiased = false;
            MyMainLayer.AddChild(sky);

            MySun = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ending_SunLayer.png"));
            MySun.AnchorPoint = CCPoint.Zero;
            MySun.Position = new CCPoint(320, 150);
            MySun.IsAntialiased = false;
            MyMainLayer.AddChild(MySun);

            MyClouds = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ending_CloudLayer.png"));
            MyClouds.AnchorPoint = new CCPoint(0, 1);
            MyClouds.Position = new CCPoint(0, General.ScreenSize.Height + 60);
            MyClouds.IsAntialiased = false;
            MyMainLayer.AddChild(MyClouds);

            MyBackground = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ending_Background_0.png"));
            MyBackground.AnchorPoint = CCPoint.Zero;
            MyBackground.Position = new CCPoint(0, -20);
            MyBackground.IsAntialiased = false;
            MyMainLayer.AddChild(MyBackground);

            MyCastle = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ending_CastleLayer.png"));
            MyCastle.AnchorPoint = CCPoint.Zero;
            MyCastle.Position = new CCPoint(266, 100);
            MyCastle.IsAntialiased = false;
            // The castle is a child of the background, so its position is relative to it and it
            // also inherits the background's upward drift.
            MyBackground.AddChild(MyCastle);

            MyBackgroundMask = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ending_CastleMaskLayer_0.png"));
            MyBackgroundMask.AnchorPoint = CCPoint.Zero;
            MyBackgroundMask.Position = new CCPoint(231, 0);
            MyBackgroundMask.IsAntialiased = false;
            MyBackground.AddChild(MyBackgroundMask);

            MyForeground = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ending_Foreground_0.png"));
            MyForeground.AnchorPoint = new CCPoint(0, 1);
            // Anchored at its top-left with the default zero position, the foreground hangs fully
            // below the screen until RunEndingAnimation raises it by its own height.
            MyForeground.IsAntialiased = false;
            MyMainLayer.AddChild(MyForeground);

            // Background and mask cycle frames 0..1 at 0.5 s each and the foreground cycles 0..3
            // at 0.25 s; all start at speed 1 but only begin running in RunEndingAnimation.
            MyBackgroundAnimation = new CCSpeed(new CCRepeatForever(CreateAnimation("Ending_Background", 0.5f, 0, 1)), 1);
            MyForegroundAnimation = new CCSpeed(new CCRepeatForever(CreateAnimation("Ending_Foreground", 0.25f, 0, 3)), 1);
            MyBackgroundMaskAnimation = new CCSpeed(new CCRepeatForever(CreateAnimation("Ending_CastleMaskLayer", 0.5f, 0, 1)), 1);

            // Starting from the sun's centre, each flare is placed 0.75 of its width further left
            // and 10 units higher than the previous one. A 40-wide flare sits 30 left and 10 up,
            // so the flares trail up and left from the sun.
            CCPoint position = MySun.Position + (MySun.ContentSize / 2);
            for (int i = 0; i <= 4; i++)
            {
                CCSprite lens = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Ending_LenseFlare_" + i + ".png"));
                lens.BlendFunc = CCBlendFunc.AlphaBlend;
                lens.IsAntialiased = false;
                MyMainLayer.AddChild(lens);

                position -= new CCPoint(lens.ContentSize.Width * 0.75f, -10.0f);
                lens.Position = position;
                MyLenses.Add(lens);
            }

            // Hidden here; RunEndingAnimation sets its opacity to 0 before showing it.
            MyDarkenLayer = new CCLayerColor(new CCColor4B(0, 0, 0));
            MyDarkenLayer.Visible = false;
            MyMainLayer.AddChild(MyDarkenLayer);

            MyTheEndLogo = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Logo_TheEnd.png"));
            MyTheEndLogo.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2);
            MyTheEndLogo.Visible = false;
            MyTheEndLogo.IsAntialiased = false;
            AddChild(MyTheEndLogo);

            MyTheEndGlowLogo = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Logo_TheEnd_Glow.png"));
            MyTheEndGlowLogo.Position = new CCPoint(General.ScreenSize.Width / 2, General.ScreenSize.Height / 2);
            MyTheEndGlowLogo.Visible = false;
            MyTheEndGlowLogo.IsAntialiased = false;
            AddChild(MyTheEndGlowLogo);

            MyCreditsScrollLayer = new CCLayer();
            AddChild(MyCreditsScrollLayer);

            MySkipButton = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(General.SelectButtonFrame));
            MySkipButton.AnchorPoint = new CCPoint(0.5f, 0.5f); ;
            // Starts below the bottom edge at -height near the right side; TheEndLogoIsShown moves
            // it up by twice its height, to y = height, to bring it into view.
            MySkipButton.Position = new CCPoint(General.ScreenSize.Width - MySkipButton.ContentSize.Width, -MySkipButton.ContentSize.Height);
            MySkipButton.IsAntialiased = false;
            AddChild(MySkipButton);

            if (General.KeyboardAvailable)
            {
                MySkipKey = General.CreateKeyboardSprite("ENTER", false, false, 0.5f);
                MySkipKey.AnchorPoint = new CCPoint(0.0f, 0.5f);
                // Uses the button's height for y so the key sprite sits level with the button and
                // moves the same distance with it.
                MySkipKey.Position = new CCPoint(MySkipButton.ContentSize.Width / 2, -MySkipButton.ContentSize.Height);
                MySkipKey.IsAntialiased = false;
                AddChild(MySkipKey);
            }

            // Fade layer
            MyFadeLayer = new CCLayerColor(new CCColor4B(0, 0, 0));
            AddChild(MyFadeLayer);
        }

        /// <summary>
        /// Timeline: the fade-in takes 1 s and the shake lasts the full 10 s. From 3 s to 10 s the
        /// layers move. At 10 s the darken layer starts the slowdown and the logo, then fades in
        /// over 2 s.
        /// </summary>
        private void RunEndingAnimation(float time)
        {
            float delayTime = 3.0f;
            float shakeTime = 7.0f;

            CCFadeTo fadeAction = new CCFadeTo(1.0f, 0);
            CCHide hideAction = new CCHide();
            MyFadeLayer.RunAction(new CCSequence(fadeAction, hideAction));

            CNShake shakeAction = new CNShake(delayTime + shakeTime, 0.5f, 0);
            MyCastle.RunAction(shakeAction);

            CCDelayTime castleDelayAction = new CCDelayTime(delayTime);
            // Moves the castle down by its own y plus 10, e.g. from y 100 to y -10 inside the
            // background, accelerating as it sinks.
            CNEaseSineIn castleMoveAction = new CNEaseSineIn(new CCMoveBy(shakeTime, new CCPoint(0.0f, -MyCastle.PositionY - 10.0f)));
            MyCastle.RunAction(new CCSequence(castleDelayAction, castleMoveAction));

            CCDelayTime foregroundDelayAction = new CCDelayTime(delayTime);
            // Rising by its full height brings the foreground, anchored at its top, from below the
            // screen up into view.
            CNEaseSineOut foregroundMoveAction = new CNEaseSineOut(new CCMoveBy(shakeTime, new CCPoint(0.0f, MyForeground.ContentSize.Height)));
            MyForeground.RunAction(new CCSequence(foregroundDelayAction, foregroundMoveAction));

            CCDelayTime cloudDelayAction = new CCDelayTime(delayTime);
            CNEaseSineOut cloudMoveAction = new CNEaseSineOut(new CCMoveBy(shakeTime, new CCPoint(0.0f, 10.0f)));
            MyClouds.RunAction(new CCSequence(cloudDelayAction, cloudMoveAction));

            CCDelayTime sunDelayAction = new CCDelayTime(delayTime);
            CNEaseSineOut sunMoveAction = new CNEaseSineOut(new CCMoveBy(shakeTime, new CCPoint(0.0f, 10.0f)));
            MySun.RunAction(new CCSequence(sunDelayAction, sunMoveAction));

            CCDelayTime backgroundDelayAction = new CCDelayTime(delayTime);
            CNEaseSineOut backgroundMoveAction = new CNEaseSineOut(new CCMoveBy(shakeTime, new CCPoint(0, 20.0f)));
            MyBackground.RunAction(new CCSequence(backgroundDelayAction, backgroundMoveAction));

            for (int i = 0; i < MyLenses.Count; i++)
            {
                CCDelayTime lensDelayAction = new CCDelayTime(delayTime);
                // Flare i sinks by 25 × (i + 1): 25 units for the first flare up to 125 for the
                // fifth, spreading the trail apart.
                CNEaseSineOut lensMoveAction = new CNEaseSineOut(new CCMoveBy(shakeTime, new CCPoint(0.0f, (-25) * (i + 1))));
                MyLenses[i].RunAction(new CCSequence(lensDelayAction, lensMoveAction));
            }

            // Opacity is zeroed before the layer is made visible so it does not flash solid black.
            MyDarkenLayer.Opacity = 0;
            MyDarkenLayer.Visible = true;
            CCDelayTime darkenDelayAction = new CCDelayTime(delayTime + shakeTime);
            CCCallFunc darkenSlowDownAction = new CCCallFunc(StartSlowingDownAnimations);
            CCCallFunc darkenTheEndAction = new CCCallFunc(ShowTheEndLogo);
            CCFadeTo darkenFadeAction = new CCFadeTo(2.0f, 128 * 3 / 4);
            // The two callbacks run back to back at the 10 s mark, then the layer fades to 128 × 3
            // / 4 = 96 of 255 over 2 s.
            MyDarkenLayer.RunAction(new CCSequence(darkenDelayAction, darkenSlowDownAction, darkenTheEndAction, darkenFadeAction));

            if (Settings.PlaySound)
            {
                // The effect loops until ShowTheEndLogo stops it with this id.
                MyCrumbleSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("VolcanoCrumbleLow", true, 0.5f);
            }

            // The frame animations start only now, using the CCSpeed wrappers built in
            // PrepareScreen so their speed can be lowered later.
            MyBackground.RunAction(MyBackgroundAnimation);
            MyBackgroundMask.RunAction(MyBackgroundMaskAnimation);
            MyForeground.RunAction(MyForegroundAnimation);

            // Runs every time this cutscene plays.
            CNOnlineManager.UnlockAchievement(General.OnlineItemIds[OnlineItems.CampaignCompleted]);
        }

        protected void StartSlowingDownAnimations()
        {
            // Runs SlowDownAnimations every frame until it unschedules itself.
            Schedule(SlowDownAnimations);
        }

        /// <summary>
        /// Speed drops by 2 per second of frame time, so going from 1 to 0.5 takes 0.25 s, about 15
        /// frames at 60 fps. The value is clamped at 0.5 and the callback stops. The other two
        /// animations copy it after the clamp, so all three end at 0.5.
        /// </summary>
        protected void SlowDownAnimations(float time)
        {
            MyBackgroundAnimation.Speed -= time * 2;
            if (MyBackgroundAnimation.Speed <= 0.5f)
            {
                MyBackgroundAnimation.Speed = 0.5f;
                Unschedule(SlowDownAnimations);
            }

            MyBackgroundMaskAnimation.Speed = MyBackgroundAnimation.Speed;
            MyForegroundAnimation.Speed = MyBackgroundAnimation.Speed;
        }

        /// <summary>
        /// The glow starts at 4× scale and shrinks to 1× over 1 s, then hides. Ghost copies spawn
        /// during the shrink. The main logo appears with a gong after 1 s, reaches full opacity in
        /// 0.25 s, and TheEndLogoIsShown runs 4 s later.
        /// </summary>
        protected void ShowTheEndLogo()
        {
            float time = 1.0f;

            MyTheEndGlowLogo.Scale = 4.0f;
            MyTheEndGlowLogo.Visible = true;

            // The sound action comes first in the sequence so it starts together with the shrink.
            CNPlaySound playSoundAction = new CNPlaySound("LavaFlakeRise1", Settings.PlaySound, -1.0f);
            CNEaseSineIn scaleToAction = new CNEaseSineIn(new CCScaleTo(time, 1.0f));
            CCHide hideAction = new CCHide();
            MyTheEndGlowLogo.RunAction(new CCSequence(playSoundAction, scaleToAction, hideAction));

            CCDelayTime glowDelayAction = new CCDelayTime(0.125f);
            CCCallFunc glowFadeAction = new CCCallFunc(CreateGlowFadeEffect);
            CCSequence sequenceAction = new CCSequence(glowDelayAction, glowFadeAction);
            // 1.0 / 0.125 = 8 delays, plus one, gives 9 ghost copies over about 1.125 s.
            CCRepeat repeatAction = new CCRepeat(sequenceAction, Convert.ToUInt32(time / glowDelayAction.Duration) + 1);
            MyTheEndGlowLogo.RunAction(repeatAction);

            // Zeroed so the show-then-fade steps below bring the logo in from invisible.
            MyTheEndLogo.Opacity = 0;

            CCDelayTime delayAction = new CCDelayTime(time);
            CNPlaySound playSoundAction2 = new CNPlaySound("Gong", Settings.PlaySound, -1.0f);
            CCShow showAction = new CCShow();
            // 256 - 1 is 255, full opacity.
            CCFadeTo fadeAction = new CCFadeTo(0.25f, 256 - 1);
            CCDelayTime delayAction2 = new CCDelayTime(4.0f);
            CCCallFunc theEndShownAction = new CCCallFunc(TheEndLogoIsShown);
            MyTheEndLogo.RunAction(new CCSequence(delayAction, playSoundAction2, showAction, fadeAction, delayAction2, theEndShownAction));

            // The crumble loop ends as soon as the logo reveal begins.
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(MyCrumbleSoundId);
            }
        }

        /// <summary>
        /// Each call snapshots the glow's current texture rect, scale and position into a new
        /// sprite. The sprite fades out over 0.25 s and removes itself, so repeated calls leave a
        /// fading trail behind the shrinking glow.
        /// </summary>
        private void CreateGlowFadeEffect()
        {
            // Create new sprite
            CCSprite sprite = new CCSprite(MyTheEndGlowLogo.Texture, MyTheEndGlowLogo.TextureRect);
            sprite.Scale = MyTheEndGlowLogo.Scale;
            sprite.Position = MyTheEndGlowLogo.Position;
            sprite.IsAntialiased = false;
            // Added to the glow's parent, the scene, so the copy shares the glow's coordinate
            // space.
            MyTheEndGlowLogo.Parent.AddChild(sprite);

            // Fade it out
            CCFadeTo fadeAction = new CCFadeTo(0.25f, 0);
            CCRemoveSelf removeAction = new CCRemoveSelf(true);
            sprite.RunAction(new CCSequence(fadeAction, removeAction));
        }

        /// <summary>
        /// Each skip prompt waits 5 s, slides up in 0.25 s, waits 5 s, slides back down and removes
        /// itself. Skipping afterwards still works, because input checks MyIsReady, not the
        /// sprites.
        /// </summary>
        private void TheEndLogoIsShown()
        {
            CCDelayTime showSkipButtonDelayAction = new CCDelayTime(5.0f);
            CNEaseSineIn showSkipButtonMoveAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(0.0f, MySkipButton.ContentSize.Height * 2.0f)));
            CCDelayTime hideSkipButtonDelayAction = new CCDelayTime(5.0f);
            CNEaseSineOut hideSkipButtonMoveAction = new CNEaseSineOut(new CCMoveBy(0.25f, new CCPoint(0.0f, -MySkipButton.ContentSize.Height * 2.0f)));
            CCRemoveSelf removeAction = new CCRemoveSelf();
            MySkipButton.RunAction(new CCSequence(showSkipButtonDelayAction, showSkipButtonMoveAction, hideSkipButtonDelayAction, hideSkipButtonMoveAction, removeAction));

            if (MySkipKey != null)
            {
                CCDelayTime showSkipKeyDelayAction = new CCDelayTime(5.0f);
                // The key moves by the button's height, not its own, so it stays level with the
                // button.
                CNEaseSineIn showSkipKeyMoveAction = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(0.0f, MySkipButton.ContentSize.Height * 2.0f)));
                CCDelayTime hideSkipKeyDelayAction = new CCDelayTime(5.0f);
                CNEaseSineOut hideSkipKeyMoveAction = new CNEaseSineOut(new CCMoveBy(0.25f, new CCPoint(0.0f, -MySkipButton.ContentSize.Height * 2.0f)));
                CCRemoveSelf removeAction2 = new CCRemoveSelf();
                MySkipKey.RunAction(new CCSequence(showSkipKeyDelayAction, showSkipKeyMoveAction, hideSkipKeyDelayAction, hideSkipKeyMoveAction, removeAction2));
            }

            if (Settings.PlayMusic)
            {
                CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = 0.5f;
                // The end music loops at half volume until MoveBackToMenu stops it.
                CCSimpleAudioEngine.SharedEngine.PlayBackgroundMusic("EndMusic", true);
            }

            // The reset ensures the scroll starts from offset 0 and line -1 before the per-frame
            // update begins.
            ResetCreditsScroll();
            Schedule(UpdateCreditsScroll);

            MyIsReady = true;
        }

        /// <summary>
        /// Returns the scroll to its start and removes every label, with cleanup stopping their
        /// running fades.
        /// </summary>
        private void ResetCreditsScroll()
        {
            MyCurrentLine = -1;
            MyCreditsScrollLayer.PositionY = 0;
            // Removes every credit label so the next pass starts with an empty layer.
            MyCreditsScrollLayer.RemoveAllChildrenWithCleanup(true);
        }

        /// <summary>
        /// The layer rises at SizeConstant / 2 units per second. New labels are placed at -offset +
        /// line height in layer space, so each appears 12 units above the bottom edge and then
        /// rises with the layer.
        /// </summary>
        private void UpdateCreditsScroll(float time)
        {
            MyCreditsScrollLayer.PositionY += (General.SizeConstant / 2) * time;

            // Keeps the logo's bottom edge at least one line height above the scroll offset. Once
            // the credits catch up with it, the logo is carried upward ahead of them.
            if (MyTheEndLogo.PositionY - MyTheEndLogo.ContentSize.Height / 2 < MyCreditsScrollLayer.PositionY + MyCreditsLineHeight)
            {
                MyTheEndLogo.PositionY = MyCreditsScrollLayer.PositionY + MyTheEndLogo.ContentSize.Height / 2 + MyCreditsLineHeight;
            }

            int nextLine = (int)(MyCreditsScrollLayer.PositionY / MyCreditsLineHeight);
            if (nextLine > MyCurrentLine && nextLine < Translation.CreditsText.Length)
            {
                string text = Translation.CreditsText[nextLine];
                // Blank lines create no label but still advance MyCurrentLine, which leaves a gap
                // in the scroll.
                if (text.Trim() != string.Empty)
                {
                    CCLabelBMFont label = new CCLabelBMFont(text, "MenuSelectedFont" + Translation.FileExtension);
                    label.Scale = 0.5f;
                    label.AnchorPoint = new CCPoint(0, 0);
                    // Centred using the scaled width; the y subtracts the current offset so the
                    // label starts at the same height on screen.
                    label.Position = new CCPoint((General.ScreenSize.Width - label.ContentSize.Width * label.Scale) / 2, -MyCreditsScrollLayer.PositionY + MyCreditsLineHeight);
                    label.Opacity = 0;
                    label.IsAntialiased = false;
                    MyCreditsScrollLayer.AddChild(label);

                    CCFadeTo fadeInAction = new CCFadeTo(1.0f, 256 - 1);
                    label.RunAction(fadeInAction);
                }
                MyCurrentLine = nextLine;
            }

            // The loop picks the first child with no running actions, that is, one fully faded in
            // and not already fading out. If every label is busy, the last child is chosen. Once
            // it rises above the top margin, it fades out for 1 s and removes itself; while it
            // fades, later frames skip it.
            if (MyCreditsScrollLayer.ChildrenCount > 0)
            {
                CCLabelBMFont oldestLabel = null;
                for (int i = 0; i < MyCreditsScrollLayer.ChildrenCount; i++)
                {
                    // The cast relies on this layer only ever holding labels created above.
                    oldestLabel = ((CCLabelBMFont)MyCreditsScrollLayer.Children[i]);
                    if (oldestLabel.NumberOfRunningActions() == 0) // Skip fading
                    {
                        break;
                    }
                }

                if (MyCreditsScrollLayer.PositionY + oldestLabel.PositionY > General.ScreenSize.Height - General.SizeConstant / 4.0f)
                {
                    CCFadeTo fadeOutAction = new CCFadeTo(1.0f, 0);
                    CCRemoveSelf removeAction = new CCRemoveSelf();
                    oldestLabel.RunAction(new CCSequence(fadeOutAction, removeAction));
                }
            }
            else
            {
                // With no labels left and the index past the text, the scroll restarts. For 40
                // lines the loop resets once the index reaches 41.
                if (nextLine > Translation.CreditsText.Length)
                {
                    ResetCreditsScroll();
                }
            }
        }

        /// <summary>
        /// Only A, B or X trigger the return, and only after MyIsReady is set.
        /// </summary>
        protected override void OnGamePadButtonUpdate(CCGamePadButtonStatus backButton, CCGamePadButtonStatus startButton, CCGamePadButtonStatus systemButton, CCGamePadButtonStatus aButton, CCGamePadButtonStatus bButton, CCGamePadButtonStatus xButton, CCGamePadButtonStatus yButton, CCGamePadButtonStatus leftShoulder, CCGamePadButtonStatus rightShoulder, PlayerIndex player)
        {
            base.OnGamePadButtonUpdate(backButton, startButton, systemButton, aButton, bButton, xButton, yButton, leftShoulder, rightShoulder, player);

            if (MyIsReady)
            {
                if (aButton == CCGamePadButtonStatus.Pressed ||
                    xButton == CCGamePadButtonStatus.Pressed ||
                    bButton == CCGamePadButtonStatus.Pressed)
                {
                    StartMovingBackToMenu();
                }
            }
        }

        /// <summary>
        /// Enter or Space trigger the same return, under the same MyIsReady gate as the gamepad.
        /// </summary>
        public override void KeyPressed(Keys key)
        {
            base.KeyPressed(key);

            if (MyIsReady)
            {
                if (key == Keys.Enter || key == Keys.Space)
                {
                    StartMovingBackToMenu();
                }
            }
        }

        /// <summary>
        /// Shows the fade layer again, which was hidden after the opening fade, and fades it to
        /// opaque over 1 s. Only then does it call MoveBackToMenu, so the scene swap happens behind
        /// black.
        /// </summary>
        private void StartMovingBackToMenu()
        {
            if (Settings.PlayMusic)
            {
                CNFadeMusic musicfadeAction = new CNFadeMusic(0f, true, 0.25f);
                RunAction(musicfadeAction);
            }
            MyFadeLayer.Visible = true;
            CCFadeTo fadeAction = new CCFadeTo(1.0f, 256 - 1);
            CCCallFunc moveAction = new CCCallFunc(MoveBackToMenu);
            MyFadeLayer.RunAction(new CCSequence(fadeAction, moveAction));

            MyIsReady = false;
        }

        /// <summary>
        /// Stops any still-playing music before replacing this scene with a new MenuScene.
        /// </summary>
        private void MoveBackToMenu()
        {
            if (Settings.PlayMusic)
            {
                if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
                {
                    CCSimpleAudioEngine.SharedEngine.StopBackgroundMusic();
                }
            }
            CCDirector.SharedDirector.ReplaceScene(new MenuScene());
        }

        /// <summary>
        /// Builds frames named prefix_i.png from startIndex to endIndex inclusive, in either
        /// direction; equal indices take the descending branch and give one frame. For example,
        /// ("Ending_Foreground", 0.25, 0, 3) gives four frames, a 1 s cycle. With
        /// RestoreOriginalFrame off, the sprite keeps the last frame shown.
        /// </summary>
        protected CCAnimate CreateAnimation(string prefix, float delayPerUnit, int startIndex, int endIndex)
        {
            CCAnimation animation = new CCAnimation();
            animation.RestoreOriginalFrame = false;
            animation.DelayPerUnit = delayPerUnit;

            if (startIndex < endIndex)
            {
                for (int i = startIndex; i <= endIndex; i++)
                {
                    animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(prefix + "_" + i + ".png"));
                }
            }
            else
            {
                for (int i = startIndex; i >= endIndex; i--)
                {
                    animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(prefix + "_" + i + ".png"));
                }
            }

            return new CCAnimate(animation);
        }

        /// <summary>
        /// Empties the lens list and stops the slowdown callback before the base cleanup tears down
        /// the scene.
        /// </summary>
        public override void Cleanup()
        {
            MyLenses.Clear();

            Unschedule(SlowDownAnimations);

            base.Cleanup();
        }
    }
}
