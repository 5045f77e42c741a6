/*
 * Builds and updates one player's heads-up display: portrait, energy bar, charge and special
 * meters, throw-item icon and count, name, life, score and hit-combo labels. InitUIElements places
 * every node on LevelLayer.UILayer and records each one in MyUIElements, so UpdateUIOpacity can
 * dim the whole set at once when a live player or enemy overlaps the HUD area. Game events such as
 * CollectItem, AddScore, IncreaseChargeMeter and the hit counter change fields and then call the
 * matching Update method to redraw. The hit-combo animation calls HitCountEnded, which rates the
 * combo, adds bonus score and resets MyHitCount. ProcessSingleCommand turns scripted Entry, Exit
 * and Action strings into walk, jump, tumble, delay and idle actions, and passes anything else to
 * the base class.
 */
using Cocos2D;
using System;
using System.Globalization;
using System.Xml.Linq;
using Microsoft.AppCenter.Analytics;
using Xamarin.Essentials;
using Android.Content;
using Android.App;


namespace SyteVik
{
    public partial class CNPlayerSprite : CNItemSpriteBase
    {
        private void InitUIElements()
        {
            // The Default portrait is the Neutral image with a float.Epsilon delay, so it shows at
            // once as a still frame.
            MyPortraitAnimations.Add(PortraitAnimations.Default, CreateAnimation(PlayerTypePrefix, "Portrait", "Neutral", float.Epsilon, 0, 0));

            // Every other portrait animation ends with a CCCallFuncND that passes its own key to
            // PortraitAnimationEnded, which brings back Default and schedules the next blink.
            MyPortraitAnimations.Add(PortraitAnimations.Blink, new CCSequence(CreateAnimation(PlayerTypePrefix, "Portrait", "Blink", 0.1f, 0, 0), new CCCallFuncND(PortraitAnimationEnded, PortraitAnimations.Blink)));
            // Attack is three CreateAnimation pieces with indices 0, 1 and 2 and separate delays,
            // so the middle piece (0.25f) is held longest.
            MyPortraitAnimations.Add(PortraitAnimations.Attack, new CCSequence(CreateAnimation(PlayerTypePrefix, "Portrait", "Attack", 0.025f, 0, 0), CreateAnimation(PlayerTypePrefix, "Portrait", "Attack", 0.25f, 1, 1), CreateAnimation(PlayerTypePrefix, "Portrait", "Attack", 0.05f, 2, 2), new CCCallFuncND(PortraitAnimationEnded, PortraitAnimations.Attack)));
            MyPortraitAnimations.Add(PortraitAnimations.Hit, new CCSequence(CreateAnimation(PlayerTypePrefix, "Portrait", "Hit", 0.05f, 0, 5), new CCCallFuncND(PortraitAnimationEnded, PortraitAnimations.Hit)));

            // The slot index is the number of entries in AI.Players at the time of this call, so
            // the order in which players are set up decides where each HUD appears.
            int playerItemCount = AI.Players.Count;

            // The middle 90% of the screen width holds four slots of UIItemsWidth with five equal
            // gaps. For example, width 480 and UIItemsWidth 90 give a gap of (432 - 360) / 5 =
            // 14.4, and with one player already listed positionX = 24 + 14.4 * 2 + 90 = 142.8.
            float uiItemOuterMargin = (General.ScreenSize.Width * 0.9f - General.UIItemsWidth * 4) / (4 + 1);
            float positionY = General.ScreenSize.Height - 12.0f;
            float positionX = General.ScreenSize.Width * 0.05f + uiItemOuterMargin * (playerItemCount + 1) + playerItemCount * General.UIItemsWidth;

            int topCutOutSize = General.GetTopCutOutSize();

            // When GetTopCutOutSize returns a nonzero size, the HUD starts that many points below
            // the top edge; otherwise it starts 12 points below.
            positionY = General.ScreenSize.Height - (topCutOutSize == 0 ? 12.0f : topCutOutSize);

            positionX += General.SizeConstant / 4;

            // In modes at or above BlueToothSingle a nickname label sits above the portrait. The
            // Main player manager reads the local CNMultiPlayer.PlayerNo and other sprites read
            // their own MultiPlayerNo, and the row below then drops by the label height plus 1
            // instead of 4.
            if (Settings.GameMode >= GameModes.BlueToothSingle)
            {
                MyUserNameLabel = new CCLabelBMFont(CNMultiPlayer.Players[PlayerManager == PlayerManagers.Main ? CNMultiPlayer.PlayerNo : MultiPlayerNo].NickName, "InGameNameFont" + Translation.FileExtension);
                MyUserNameLabel.Scale = 0.5f;
                MyUserNameLabel.AnchorPoint = new CCPoint(0, 0);
                MyUserNameLabel.Position = new CCPoint(positionX, positionY - MyUserNameLabel.ContentSize.Height);
                MyUserNameLabel.IsAntialiased = false;

                LevelLayer.UILayer.AddChild(MyUserNameLabel);
                MyUIElements.Add(MyUserNameLabel);

                positionY -= MyUserNameLabel.ContentSize.Height + 1;
            }
            else
                positionY -= 4;

            // With a bottom-left anchor, the portrait is placed its own height below positionY so
            // that its top edge lines up with the current row.
            MyPortraitSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(PlayerTypePrefix + "_Portrait_Neutral_0.png"));
            MyPortraitSprite.AnchorPoint = new CCPoint(0, 0);
            MyPortraitSprite.Position = new CCPoint(positionX, positionY - MyPortraitSprite.ContentSize.Height);
            MyPortraitSprite.IsAntialiased = false;

            LevelLayer.UILayer.AddChild(MyPortraitSprite);
            MyUIElements.Add(MyPortraitSprite);

            MyEnergyBarSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("EnergyBar_Full.png"));
            MyEnergyBarSprite.AnchorPoint = new CCPoint(0, 0);
            // The energy bar sits directly to the right of the portrait, with their bottom edges
            // aligned.
            MyEnergyBarSprite.Position = new CCPoint(MyPortraitSprite.PositionX + MyPortraitSprite.ContentSize.Width, MyPortraitSprite.PositionY);
            MyEnergyBarSprite.IsAntialiased = false;

            LevelLayer.UILayer.AddChild(MyEnergyBarSprite);
            MyUIElements.Add(MyEnergyBarSprite);

            // The red overlay is a child of the bar, so its position is in bar coordinates:
            // anchored at its right edge 2 points in from the bar's right side and inset 1 point
            // at top and bottom. ScaleX 0 hides it until UpdateEnergyBar widens it to show lost
            // energy growing leftward.
            MyEnergyBarLayer = new CCLayerColor(new CCColor4B(255, 0, 0), 1, MyEnergyBarSprite.ContentSize.Height - 2);
            MyEnergyBarLayer.AnchorPoint = new CCPoint(1, 0);
            MyEnergyBarLayer.Position = new CCPoint(MyEnergyBarSprite.ContentSize.Width - 2, 1);
            MyEnergyBarLayer.ScaleX = 0;

            MyEnergyBarSprite.AddChild(MyEnergyBarLayer);
            MyUIElements.Add(MyEnergyBarLayer);

            // The charge meter background sits under the portrait with a 2-point gap.
            MyChargeAttackMeterBackgroundSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("PowerMeter_Empty.png"));
            MyChargeAttackMeterBackgroundSprite.AnchorPoint = new CCPoint(0, 0);
            MyChargeAttackMeterBackgroundSprite.Position = new CCPoint(MyPortraitSprite.PositionX, MyPortraitSprite.PositionY - MyChargeAttackMeterBackgroundSprite.ContentSize.Height - 2);

            LevelLayer.UILayer.AddChild(MyChargeAttackMeterBackgroundSprite);
            MyUIElements.Add(MyChargeAttackMeterBackgroundSprite);

            // The full meter frame is kept in a field because UpdateChargeAttackMeter crops the
            // timer sprite's TextureRect from this frame's rect on every update.
            MyChargeAttackFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("PowerMeter_Full.png");

            // The timer sprite is built from the texture and rect so its TextureRect can later be
            // narrowed. It starts hidden and lies exactly over the empty background.
            MyChargeAttackMeterTimer = new CCSprite(MyChargeAttackFrame.Texture, MyChargeAttackFrame.Rect);
            MyChargeAttackMeterTimer.Visible = false;
            MyChargeAttackMeterTimer.AnchorPoint = new CCPoint(0, 0);
            MyChargeAttackMeterTimer.Position = MyChargeAttackMeterBackgroundSprite.Position;

            LevelLayer.UILayer.AddChild(MyChargeAttackMeterTimer);
            MyUIElements.Add(MyChargeAttackMeterTimer);

            // Only the four listed player types get a suffix; any other type keeps the bare prefix
            // as the frame name.
            string throwItemSpriteName = "RangedIcon_";

            switch (Player)
            {
                case PlayerTypes.Ninja:
                case PlayerTypes.Daiki: throwItemSpriteName += "Shuriken.png"; break;
                case PlayerTypes.Reina:
                case PlayerTypes.Tarou: throwItemSpriteName += "ThrowingKnife.png"; break;
            }

            MyThrowItemSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(throwItemSpriteName));
            MyThrowItemSprite.AnchorPoint = new CCPoint(0, 0);
            MyThrowItemSprite.Position = new CCPoint(MyChargeAttackMeterBackgroundSprite.PositionX + MyChargeAttackMeterBackgroundSprite.ContentSize.Width, MyChargeAttackMeterBackgroundSprite.PositionY);

            LevelLayer.UILayer.AddChild(MyThrowItemSprite);
            MyUIElements.Add(MyThrowItemSprite);

            // The special meter frame is picked by MySpecialAttackLevel, and the sprite is
            // right-aligned with the energy bar's right edge on the charge meter's row.
            MySpecialAttackMeterSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SpecialMeter_" + MySpecialAttackLevel.ToString() + ".png"));
            MySpecialAttackMeterSprite.AnchorPoint = new CCPoint(0, 0);
            MySpecialAttackMeterSprite.Position = new CCPoint(MyEnergyBarSprite.PositionX + MyEnergyBarSprite.ContentSize.Width - MySpecialAttackMeterSprite.ContentSize.Width, MyChargeAttackMeterBackgroundSprite.PositionY);

            LevelLayer.UILayer.AddChild(MySpecialAttackMeterSprite);
            MyUIElements.Add(MySpecialAttackMeterSprite);

            // The label first shows PlayerTypePrefix; the switch at the end of the method replaces
            // it with a display name for each of the four known types.
            MyNameLabel = new CCLabelBMFont(PlayerTypePrefix, "InGameNameFont.fnt");
            MyNameLabel.AnchorPoint = new CCPoint(0, 0);
            MyNameLabel.Position = new CCPoint(MyEnergyBarSprite.PositionX, MyEnergyBarSprite.PositionY + MyEnergyBarSprite.ContentSize.Height - 1);
            MyNameLabel.IsAntialiased = false;

            LevelLayer.UILayer.AddChild(MyNameLabel);
            MyUIElements.Add(MyNameLabel);

            MyLifeLabel = new CCLabelBMFont("x" + MyLifeCount.ToString(), "InGameLifeFont.fnt");
            MyLifeLabel.AnchorPoint = new CCPoint(0, 0);
            // The life label sits 8 points above the name label, and the score label on the next
            // line is right-anchored at the bar's right edge plus 1 on the same row.
            MyLifeLabel.Position = new CCPoint(MyEnergyBarSprite.PositionX, MyNameLabel.PositionY + 8);
            MyLifeLabel.IsAntialiased = false;

            LevelLayer.UILayer.AddChild(MyLifeLabel);
            MyUIElements.Add(MyLifeLabel);

            // "000000" pads the score to six digits, so 1234 shows as 001234.
            MyScoreLabel = new CCLabelBMFont(MyScore.ToString("000000"), "InGameScoreFont.fnt");
            MyScoreLabel.AnchorPoint = new CCPoint(1, 0);
            MyScoreLabel.Position = new CCPoint(MyEnergyBarSprite.PositionX + MyEnergyBarSprite.ContentSize.Width + 1, MyLifeLabel.PositionY);
            MyScoreLabel.IsAntialiased = false;

            LevelLayer.UILayer.AddChild(MyScoreLabel);
            MyUIElements.Add(MyScoreLabel);

            UpdateScoreLabel();

            MyThrowItemXLabel = new CCLabelBMFont("x", "InGameLifeFont.fnt");
            MyThrowItemXLabel.AnchorPoint = new CCPoint(0.5f, 1);
            // The "x" is centred 1 point right of the midpoint between the throw icon's right edge
            // and the special meter's left edge. Its top-centre anchor puts its top 1 point above
            // the top of the special meter.
            MyThrowItemXLabel.Position = new CCPoint(1 + (MySpecialAttackMeterSprite.PositionX + (MyThrowItemSprite.PositionX + MyThrowItemSprite.ContentSize.Width)) / 2, MySpecialAttackMeterSprite.PositionY + MySpecialAttackMeterSprite.ContentSize.Height + 1);
            MyThrowItemXLabel.IsAntialiased = false;

            LevelLayer.UILayer.AddChild(MyThrowItemXLabel);
            MyUIElements.Add(MyThrowItemXLabel);

            // The throw count shows two digits; UpdateThrowItemCountLabel caps the shown value at
            // 99.
            MyThrowItemCountLabel = new CCLabelBMFont(MyThrowItemCount.ToString("00"), "InGameLifeFont.fnt");
            MyThrowItemCountLabel.AnchorPoint = new CCPoint(0, 0);
            MyThrowItemCountLabel.Position = new CCPoint(MyThrowItemSprite.PositionX + MyThrowItemSprite.ContentSize.Width, MyThrowItemSprite.PositionY - 1);
            MyThrowItemCountLabel.IsAntialiased = false;

            LevelLayer.UILayer.AddChild(MyThrowItemCountLabel);
            MyUIElements.Add(MyThrowItemCountLabel);

            MyHitCountLabel = new CCLabelBMFont(MyHitCount.ToString(), "InGameMainFont" + Translation.FileExtension);
            // Russian text is drawn at half the scale used for the other languages.
            MyHitCountLabel.Scale = Settings.Language == Languages.Russian ? 0.25f : 0.5f;
            MyHitCountLabel.AnchorPoint = new CCPoint(0, 0);
            MyHitCountLabel.Position = new CCPoint(positionX, MyChargeAttackMeterBackgroundSprite.PositionY - 35);
            MyHitCountLabel.IsAntialiased = false;
            // The hit label stays hidden until UpdateHitCount or HitCountEnded runs one of the
            // sequences below.
            MyHitCountLabel.Visible = false;

            LevelLayer.UILayer.AddChild(MyHitCountLabel);
            MyUIElements.Add(MyHitCountLabel);

            // Variant 1 shows the label and fades it in while it slides 8 points right over 0.125
            // s, holds it for 1.5 s, then fades it out over 0.5 s and hides it.
            CCShow show1 = new CCShow();
            CCMoveBy move = new CCMoveBy(0.125f, new CCPoint(8, 0));
            CCFadeTo fadeIn1 = new CCFadeTo(0.125f, 255);
            CCDelayTime pause1 = new CCDelayTime(1.5f);
            CCFadeTo fadeOut = new CCFadeTo(0.5f, 0);
            CCHide hide1 = new CCHide();

            MyHitStateAnimation = new CCSequence(show1, new CCSpawn(move, fadeIn1), pause1, fadeOut, hide1);

            CCShow show2 = new CCShow();
            CCMoveBy move2 = new CCMoveBy(0.125f, new CCPoint(8, 0));
            CCDelayTime pause2 = new CCDelayTime(1.5f);
            CCHide hide2 = new CCHide();

            // Variant 2 has the same timing without fades, for use while the HUD is dimmed and the
            // label keeps a fixed opacity.
            MyHitStateAnimation2 = new CCSequence(show2, move2, pause2, hide2);

            CCShow show3 = new CCShow();
            CCMoveBy move3 = new CCMoveBy(0.125f, new CCPoint(8, 0));
            CCFadeTo fadeIn3 = new CCFadeTo(0.125f, 255);
            CCDelayTime pause3 = new CCDelayTime(1.5f);
            // Variant 3 calls HitCountEnded after the 1.5 s hold, so the combo is scored once the
            // count has stayed unchanged for that long.
            CCCallFunc callHitCountEnded = new CCCallFunc(HitCountEnded);
            CCFadeTo fadeOut2 = new CCFadeTo(0.5f, 0);
            CCHide hide3 = new CCHide();

            MyHitCountAnimation = new CCSequence(show3, new CCSpawn(move3, fadeIn3), pause3, callHitCountEnded, fadeOut2, hide3);

            CCShow show4 = new CCShow();
            CCMoveBy move4 = new CCMoveBy(0.125f, new CCPoint(8, 0));
            CCDelayTime pause4 = new CCDelayTime(1.5f);
            CCCallFunc callHitCountEnded2 = new CCCallFunc(HitCountEnded);
            CCHide hide4 = new CCHide();

            // Variant 4 is the non-fading form of the count sequence and also calls HitCountEnded.
            MyHitCountAnimation2 = new CCSequence(show4, move4, pause4, callHitCountEnded2, hide4);

            // The special meter loop plays SpecialMeter_Full frames in two CreateAnimation pieces
            // and repeats forever.
            MySpecialAttackAnimation = new CCRepeatForever(new CCSequence(CreateAnimation("SpecialMeter_Full", 0.15f, 0, 7), CreateAnimation("SpecialMeter_Full", 0.15f, 6, 1)));

            // Calling the end handler directly starts the idle cycle: the Default frame, then a
            // blink after a random delay.
            PortraitAnimationEnded(MyPortraitSprite, PortraitAnimations.Blink);

            // The rectangle is one slot wide and twice the portrait's height, starting half a
            // portrait height below the portrait's bottom edge.
            PUIBoundingBox = new CCRect(positionX, MyPortraitSprite.PositionY - MyPortraitSprite.ContentSize.Height / 2, General.UIItemsWidth, MyPortraitSprite.ContentSize.Height * 2);

            switch (Player)
            {
                case PlayerTypes.Ninja: MyNameLabel.Text = "AKIRA"; break;
                case PlayerTypes.Reina: MyNameLabel.Text = "REINA"; break;
                case PlayerTypes.Daiki: MyNameLabel.Text = "DAIKI"; break;
                case PlayerTypes.Tarou: MyNameLabel.Text = "TAROU"; break;
            }
        }

        private void HitCountEnded()
        {
            // An empty sentence means the combo was too short to rate and no label is shown.
            string sentence = string.Empty;
            int multiplier = 0;

            // 5–9 hits rate Nice (x1), 10–19 Good (x2), 20–39 Great (x3), 40 or more Fantastic
            // (x4). Below 5 no score is added, but the count is still reset at the end.
            if (MyHitCount >= 40) { sentence = Translation.Sentences[SentenceDefinitions.Fantastic]; multiplier = 4; }
            else if (MyHitCount >= 20) { sentence = Translation.Sentences[SentenceDefinitions.Great]; multiplier = 3; }
            else if (MyHitCount >= 10) { sentence = Translation.Sentences[SentenceDefinitions.Good]; multiplier = 2; }
            else if (MyHitCount >= 5) { sentence = Translation.Sentences[SentenceDefinitions.Nice]; multiplier = 1; }

            if (sentence != string.Empty)
            {
                // Any running count sequence on the label is stopped and replaced by the rating
                // sequence.
                MyHitCountLabel.StopAllActions();
                MyHitCountLabel.Text = sentence;
                // Languages whose enum value is above 6 raise the label by 20 points.
                MyHitCountLabel.Position = new CCPoint(MyPortraitSprite.PositionX - 8, MyChargeAttackMeterBackgroundSprite.PositionY - 35 + ((int)Settings.Language > 6 ? 20 : 0));

                // The portrait's opacity is read as the HUD's dim state: 255 means not dimmed, so
                // the fading variant starts from 0. The dimmed variant starts at 128 and does not
                // fade.
                if (MyPortraitSprite.Opacity == 255)
                {
                    MyHitCountLabel.Opacity = 0;
                    // The template is copied before each run, so the stored sequence is never run
                    // directly.
                    MyHitCountLabel.RunAction((CCSequence)MyHitStateAnimation.Copy());
                }
                else
                {
                    MyHitCountLabel.Opacity = 128;
                    MyHitCountLabel.RunAction((CCSequence)MyHitStateAnimation2.Copy());
                }
            }

            if (multiplier > 0)
            {
                // In campaign play level 0 earns no combo bonus; outside campaign play every level
                // does.
                if (!Settings.IsCampaignPlay() || (Settings.IsCampaignPlay() && Settings.LevelNo > 0))
                {
                    // Only (12 - DifficultyRatio * 2) is truncated to int. With DifficultyRatio
                    // 1.0, 25 hits at Great give 10 * 25 * 3 = 750 points.
                    AddScore((int)(12 - Settings.DifficultyRatio * 2) * MyHitCount * multiplier);
                    UpdateScoreLabel();
                }
            }

            MyHitCount = 0;
        }

        private void PortraitAnimationEnded(CCNode sender, object data)
        {
            PortraitAnimations type = (PortraitAnimations)data;

            // Default is restored first, then a separate sequence runs the Blink animation after a
            // wait; Blink's own callback brings control back here and repeats the cycle.
            MyPortraitSprite.RunAction(MyPortraitAnimations[PortraitAnimations.Default]);

            CCFastRandom rnd = new CCFastRandom((int)General.GetRandomSeed());

            // A freshly seeded generator picks a wait between 3 and 5 seconds before the next
            // blink.
            CCDelayTime delay = new CCDelayTime(3 + (float)rnd.NextDouble() * 2);

            // The cast is needed because CCSequence takes finite-time actions, and the
            // dictionary's value type is used here as a general action.
            MyPortraitSprite.RunAction(new CCSequence(delay, (CCFiniteTimeAction)MyPortraitAnimations[PortraitAnimations.Blink]));
        }

        public void UpdateEnergyBar()
        {
            // Stopping first keeps an unfinished earlier scale from overriding this new target.
            MyEnergyBarLayer.StopAllActions();

            // The overlay width is the lost share of MyEnergyBarFullWidth. With full energy 100,
            // energy 75 and width 40, the ratio is 25 / 100 * 40 = 10, and the int cast truncates
            // it before the 0.1 s scale.
            float ratio = (MyFullEnergy - Energy) / (float)MyFullEnergy * MyEnergyBarFullWidth;

            CCScaleTo scaleTo = new CCScaleTo(0.1f, (int)ratio, MyEnergyBarLayer.ScaleY);

            MyEnergyBarLayer.RunAction(scaleTo);
        }

        public void AddScore(int score, bool isHit = false)
        {
            int finalValue = score;

            MyScore += finalValue;
            // Skill score grows by score / 100 in mobile games and by score / 10000 otherwise.
            MySkillScore += (float)finalValue / (General.IsMobileGame ? 100 : 10000);

            if (isHit)
            {
                // The hit bonus rises as DifficultyRatio falls. With ratio 1.0 and score 100 it
                // adds (int)(1.25 * 100 * 0.25) = 31.
                MyMobileHitBonus += (int)((2.25f - Settings.DifficultyRatio) * score * 0.25f);
            }
        }

        /// <summary>
        /// AddScore does not touch the label, so callers call this afterwards, as HitCountEnded and
        /// CollectItem do.
        /// </summary>
        public void UpdateScoreLabel()
        {
            MyScoreLabel.Text = MyScore.ToString("000000");
        }

        private void UpdateThrowItemCountLabel()
        {
            // Only the shown value is capped at 99; MyThrowItemCount itself keeps the larger
            // number.
            MyThrowItemCountLabel.Text = (MyThrowItemCount > 99 ? 99 : MyThrowItemCount).ToString("00");
        }

        private void UpdateLifeLabel()
        {
            MyLifeLabel.Text = "x" + MyLifeCount.ToString();
        }

        private void UpdateHitCount()
        {
            // A single hit shows nothing; from 2 hits on, the "#" in the translated Hits sentence
            // is replaced by the count.
            if (MyHitCount > 1)
            {
                // Restarting the sequence on each new hit resets its 1.5 s hold, so HitCountEnded
                // runs only after the combo pauses.
                MyHitCountLabel.StopAllActions();
                MyHitCountLabel.Text = Translation.Sentences[SentenceDefinitions.Hits].Replace("#", MyHitCount.ToString());
                MyHitCountLabel.Position = new CCPoint(MyPortraitSprite.PositionX - 8, MyChargeAttackMeterBackgroundSprite.PositionY - 35 + ((int)Settings.Language > 6 ? 20 : 0));

                if (MyPortraitSprite.Opacity == 255)
                {
                    MyHitCountLabel.Opacity = 0;
                    MyHitCountLabel.RunAction((CCSequence)MyHitCountAnimation.Copy());
                }
                else
                {
                    MyHitCountLabel.Opacity = 128;
                    MyHitCountLabel.RunAction((CCSequence)MyHitCountAnimation2.Copy());
                }
            }
        }

        private void UpdateUIOpacity()
        {
            // Opacity is left unchanged once the game-over text is shown.
            if (MyGameOverTextShown) return;

            bool areUIElementsObscured = false;

            float scale = General.ScreenScale / General.GameAreaScale;

            // UIBoundingBox is scaled by ScreenScale / GameAreaScale and offset by the layer's
            // scroll position, so it can be compared with the raw positions of sprites in the
            // level.
            CCRect uiBoundingBox = new CCRect(UIBoundingBox.Origin.X * scale - LevelLayer.ScrollPosition.X, UIBoundingBox.Origin.Y * scale - LevelLayer.ScrollPosition.Y, UIBoundingBox.Size.Width * scale, UIBoundingBox.Size.Height * scale);

            foreach (CNPlayerSprite playerSprite in AI.Players)
            {
                // Dead players do not count as covering the HUD.
                if (playerSprite.CurrentPlayerAction == PlayerActions.Death) continue;

                // Each sprite's box starts at its Position with its ContentSize and does not take
                // its anchor into account.
                CCRect objectBoundingBox = new CCRect(playerSprite.PositionX, playerSprite.PositionY, playerSprite.ContentSize.Width, playerSprite.ContentSize.Height);

                if (objectBoundingBox.IntersectsRect(uiBoundingBox))
                {
                    areUIElementsObscured = true;

                    break;
                }
            }

            foreach (AIBase ai in AI.Members)
            {
                if (ai is EnemyAIBase enemyAI)
                {
                    foreach (CNEnemySpriteBase enemy in enemyAI.Members)
                    {
                        // Paused or dead enemies are skipped; the inner break leaves only the
                        // enemy loop, so the outer check below stops the AI loop as well.
                        if (enemy.Paused || (enemy.CurrentAction == EnemyActions.Death)) continue;

                        CCRect objectBoundingBox = new CCRect(enemy.PositionX, enemy.PositionY, enemy.ContentSize.Width, enemy.ContentSize.Height);

                        if (objectBoundingBox.IntersectsRect(uiBoundingBox))
                        {
                            areUIElementsObscured = true;

                            break;
                        }
                    }
                }

                if (areUIElementsObscured)
                    break;
            }

            byte opacity = 255;

            if (areUIElementsObscured)
                opacity = 96;

            // The portrait's opacity stands for the whole set, so the elements are written only
            // when the target changes. Each entry in MyUIElements is cast to ICCRGBAProtocol, so
            // every registered element must implement it.
            if (MyPortraitSprite.Opacity != opacity)
            {
                foreach (ICCRGBAProtocol sprite in MyUIElements)
                {
                    sprite.Opacity = opacity;
                }
            }
        }

        private void UpdateChargeAttackMeter()
        {
            // The charge meter is only drawn when General.GameType is Main.
            if (General.GameType != GameType.Main)
                return;

            // The countdown runs from 1 (empty) to 0 (full). Below 1 the timer shows (1 -
            // countdown) of the frame width: a countdown of 0.25 on a 40-wide frame gives a
            // 30-wide strip.
            if (MyChargeAttackCountDown < 1)
            {
                if (!MyChargeAttackMeterTimer.Visible)
                {
                    MyChargeAttackMeterTimer.Visible = true;
                }

                MyChargeAttackMeterTimer.TextureRect = new CCRect(MyChargeAttackFrame.Rect.Origin.X, MyChargeAttackFrame.Rect.Origin.Y, (1 - MyChargeAttackCountDown) * MyChargeAttackFrame.Rect.Size.Width, MyChargeAttackFrame.Rect.Size.Height);
            }
            else
            {
                MyChargeAttackMeterTimer.Visible = false;
            }
        }

        private void IncreaseChargeMeter(float amount)
        {
            // While the meter is in the Rise state, a new charge starts from an empty meter.
            if (MyChargeMeterState == ChargeMeterState.Rise)
            {
                MyChargeAttackCountDown = 1;
            }

            // The Charge ability scales the fill rate. At ability 5 the factor is 0.6 + 0.4 = 1.0,
            // so an amount of 0.3 takes the countdown from 1 to 0.7.
            MyChargeAttackCountDown -= amount * (0.6f + MyPlayerAbilities[PlayerAbilities.Charge] * 0.08f);

            if (MyChargeAttackCountDown < 0)
            {
                MyChargeAttackCountDown = 0;
            }

            // Every call switches the meter to Fall and sets its fall countdown to 2.
            MyChargeMeterState = ChargeMeterState.Fall;
            MyChargeAttackFallCountDown = 2;

            UpdateChargeAttackMeter();
        }

        public void CollectItem(CollectibleTypes type, int value)
        {
            if (type == CollectibleTypes.Life)
            {
                // Life pickups add exactly one life whatever value is passed.
                MyLifeCount++;

                UpdateLifeLabel();
            }
            else if (type == CollectibleTypes.Magic)
            {
                MySpecialAttackLevel += value;
                // The special level is capped at 4 before the meter frame is redrawn.
                if (MySpecialAttackLevel > 4) MySpecialAttackLevel = 4;

                UpdateSpecialAttackMeter();
            }
            else if (type == CollectibleTypes.Weapon)
            {
                MyThrowItemCount += value;
                UpdateThrowItemCountLabel();
            }
            else if (type == CollectibleTypes.Energy)
            {
                // Energy is capped at MyFullEnergy: with full 100, energy 90 and value 25 it
                // becomes 100.
                Energy = (Energy + value) > MyFullEnergy ? MyFullEnergy : Energy + value;

                UpdateEnergyBar();
            }
            else
            {
                // Any type not handled above is treated as score worth value.
                AddScore(value);

                UpdateScoreLabel();
            }

            if (General.GameType == GameType.Main)
            {
                // In the Main game type, all running actions are stopped so the Collect animation
                // for the current direction plays alone.
                StopAllActions();
                RunAction(GetActionListFromDirection(Direction)[ItemAnimations.Collect]);
                CurrentPlayerAction = PlayerActions.Collect;
            }
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            switch (command.Name)
            {
                case "Exit":
                case "Entry":
                    {
                        // Walk values have the form "Walk,XxY[,flag[,number]]". For example,
                        // "Walk,120x-40,True,2" calls CreateWalkAnimation with (120, -40), the
                        // entry flag, true and 2; a missing flag becomes false and a missing
                        // number -1. Invariant culture keeps "1.5" parsing the same on every
                        // device locale.
                        if (command.Value.StartsWith("Walk"))
                        {
                            string[] values = command.Value.Split(',');
                            string[] vectors = values[1].Split('x');

                            CreateWalkAnimation(new CCPoint(Convert.ToSingle(vectors[0], CultureInfo.InvariantCulture), Convert.ToSingle(vectors[1], CultureInfo.InvariantCulture)), command.Name == "Entry", values.Length > 2 ? Convert.ToBoolean(values[2], CultureInfo.InvariantCulture) : false, values.Length > 3 ? Convert.ToSingle(values[3], CultureInfo.InvariantCulture) : -1);
                            
                            return true;
                        }
                        else if (command.Value.StartsWith("Jump"))
                        {
                            // Entry and Exit jumps take "Jump,XxY[,flag]", with a missing flag
                            // read as false.
                            string[] values = command.Value.Split(',');
                            string[] vectors = values[1].Split('x');

                            CreateJumpAnimation(new CCPoint(Convert.ToSingle(vectors[0], CultureInfo.InvariantCulture), Convert.ToSingle(vectors[1], CultureInfo.InvariantCulture)), command.Name == "Entry", values.Length > 2 ? Convert.ToBoolean(values[2], CultureInfo.InvariantCulture) : false);

                            return true;
                        }

                        // Entry or Exit values with any other prefix fall through to the base
                        // class.
                        break;
                    }
                case "Action":
                    {
                        if (command.Value.StartsWith("Idle"))
                        {
                            // Idle returns false while every other handled command returns true.
                            IdlePlayer(ItemDirections.None);

                            return false;
                        }
                        else if (command.Value.StartsWith("Walk"))
                        {
                            // Action walks use "Walk,speed,XxY[,flag]", so the vector is at index
                            // 2, not 1.
                            string[] values = command.Value.Split(',');
                            string[] vectors = values[2].Split('x');

                            CreateWalkAction(Convert.ToSingle(values[1], CultureInfo.InvariantCulture), new CCPoint(Convert.ToSingle(vectors[0], CultureInfo.InvariantCulture), Convert.ToSingle(vectors[1], CultureInfo.InvariantCulture)), values.Length > 3 ? Convert.ToBoolean(values[3], CultureInfo.InvariantCulture) : false);

                            return true;
                        }
                        else if (command.Value.StartsWith("Jump"))
                        {
                            string[] values = command.Value.Split(',');
                            string[] vectors = values[1].Split('x');

                            // Action jumps always pass true and false as the two flags.
                            CreateJumpAnimation(new CCPoint(Convert.ToSingle(vectors[0], CultureInfo.InvariantCulture), Convert.ToSingle(vectors[1], CultureInfo.InvariantCulture)), true, false);

                            return true;
                        }
                        else if (command.Value.StartsWith("Tumble"))
                        {
                            string[] values = command.Value.Split(',');
                            string[] vectors = values[1].Split('x');

                            CreateTumbleAction(new CCPoint(Convert.ToSingle(vectors[0], CultureInfo.InvariantCulture), Convert.ToSingle(vectors[1], CultureInfo.InvariantCulture)));

                            return true;
                        }
                        else if (command.Value.StartsWith("Delay"))
                        {
                            string[] values = command.Value.Split(',');

                            float duration = Convert.ToSingle(values[1], CultureInfo.InvariantCulture);
                            // Only the exact text "False" turns moveFirst off; a missing value or
                            // any other text leaves it on.
                            bool moveFirst = values.Length > 2 ? (values[2] == "False" ? false : true) : true;

                            CreateDelayAction(duration, moveFirst);

                            return true;
                        }

                        break;
                    }
            }

            // Names other than Exit, Entry and Action, and unmatched values, are handled by the
            // base class.
            return base.ProcessSingleCommand(command);
        }

        protected void CreateWalkAction(float speed, CCPoint distance, bool fromDark)
        {
            ItemDirections direction = GetDirectionFromRatio(distance.X, distance.Y, false);

            // The sprite is made visible and marked as walking before the animation starts.
            Paused = true;
            Visible = true;
            CurrentPlayerAction = PlayerActions.Walk;

            // The direction's walk animation is a CCSpeed, so its playback rate can follow the
            // walk speed.
            CCSpeed animation = (CCSpeed)GetActionListFromDirection(direction, true)[ItemAnimations.Walk];

            animation.Speed = speed;
            Direction = direction;

            // Move time is distance / MoveSpeed / speed. A distance of (60, 80) has length 100, so
            // with MoveSpeed 50 and speed 2 the walk takes 1 s.
            CNMoveBy moveBy = new CNMoveBy(distance.Length / MoveSpeed / speed, distance, LevelLayer);

            CCFiniteTimeAction call = null;

            // With no commands queued, a CNPause ends the walk; otherwise ProcessCommands runs the
            // next scripted command once the move finishes. In this branch Commands.Count != 0 is
            // always false.
            if (Commands.Count == 0)
            {
                call = new CNPause(Commands.Count != 0);
            }
            else
            {
                call = new CCCallFunc(ProcessCommands);
            }

            CCSequence sequence = new CCSequence(moveBy, call);

            RunAction(animation);
            RunAction(sequence);

            if (fromDark)
            {
                // The sprite starts black and tints back over the walk's duration to a grey built
                // from its old red channel, which is used for all three channels.
                byte currentColor = Color.R;

                Color = new CCColor3B(0, 0, 0);

                CCTintTo tintTo = new CCTintTo(moveBy.Duration, currentColor, currentColor, currentColor);

                RunAction(tintTo);
            }
        }
    }
}
