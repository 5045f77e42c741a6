/*
 * Runs a rolling rock hazard driven by a Roll command. The command sets the end point and options,
 * then RunRollAnimation moves the rock from its current position to the end point with a looping
 * roll animation and sound, optionally adds a hop past the end, and hands over to
 * RunRollAnimationEnd. That method plays an explode or splash animation, hides the rock, waits
 * MyNextRollDelay and calls RunRollAnimation again, so the roll repeats between the same points.
 * CanHitPlayer is true only during the ground roll; RunShadowJumpAction clears it and stops the
 * sound when that roll ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
    public class CNRockSprite : CNEnemySpriteBase
    {
        /// <summary>
        /// How a roll finishes: None just hides the rock, Explode plays the Hit animation, and
        /// Splash plays the Fall animation with a sound.
        /// </summary>
        enum RollEndTypes
        {
            None,
            Explode,
            Splash,
        }

        //declarations
        private const float MyMoveSpeed = 80;

        /// <summary>
        /// Length of the optional hop after the ground roll; 0 means no hop.
        /// </summary>
        private float MyJumpDistance;
        private RollEndTypes MyEndType;
        private String MyRockPrefix = "Rock";
        /// <summary>
        /// Normalised roll direction, used to aim the hop and pick the facing.
        /// </summary>
        private CCPoint MyDirectionUnit = CCPoint.Zero;
        /// <summary>
        /// When true, each roll starts black and tints up to normal colour.
        /// </summary>
        private Boolean MyFromDark = true;
        private float MyNextRollDelay = 3f;

        public RockTypes RockType { get; set; }
        public CCPoint RollStartPoint { get; set; }
        public CCPoint RollEndPoint { get; set; }
        public Boolean CanHitPlayer { get; set; }
        /// <summary>
        /// Id of the looping roll sound; Int32.MinValue means none is playing.
        /// </summary>
        public Int32 RollSoundId { get; set; }

        public CNRockSprite(RockTypes rockType, CNLevel levelLayer)
            : base(levelLayer)
        {
            this.RockType = rockType;
            this.InitRock();
        }

        private void InitRock()
        {
            // Cave rocks use a different prefix for every frame name (sprite, shadow and
            // animations), so the prefix must be set before any frames are loaded.
            if (this.RockType == RockTypes.Cave)
            {
                this.MyRockPrefix = "CaveRock";
            }

            this.InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(this.MyRockPrefix + "_Vertical_1.png"));
            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0);

            this.CreateDirectionAnimations(this.MyRightAnimations, ItemDirections.Right);

            this.Shadow.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(this.MyRockPrefix + "_Shadow.png");

            this.CanHitPlayer = false;
            this.MyAttackCausesFallDown = true;
            this.MyAttackCausesPlayerMove = false;
            // Damage drops with difficulty: 35 at ratio 0, 30 at ratio 0.5 (the product is
            // truncated to an int).
            this.MyHitEnergy = 35 - (int)(Settings.DifficultyRatio * 10);
            this.RollSoundId = Int32.MinValue;
            this.MyHitSound = "PunchHit2";
        }

        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            // Horizontal frames serve left and right rolls, and vertical frames serve the other
            // directions. RunRollAnimation reverses them for left and upward rolls.
            animations.Add(ItemAnimations.Attack1, new CCRepeatForever(this.CreateAnimation(this.MyRockPrefix + "_Horizontal", 0.05f, 1, 8)));
            animations.Add(ItemAnimations.Attack2, new CCRepeatForever(this.CreateAnimation(this.MyRockPrefix + "_Vertical", 0.05f, 1, 8)));
            
            animations.Add(ItemAnimations.Hit, this.CreateAnimation(this.MyRockPrefix + "_Explosion", 0.075f, 1, 9));
            String splashType = "WaterSplash";
            if (this.RockType == RockTypes.Cave)
            {
                splashType = "LavaSplash";
            }
            animations.Add(ItemAnimations.Fall, this.CreateAnimation(splashType, 0.075f, 0, 7));
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            if (command.Name == "Roll")
            {
                // The value format is "XxY,fromDark[,jumpDistance[,endType]]". For example,
                // "120x40,true,32,Splash" rolls to (120, 40) out of the dark, hops 32 units and
                // splashes. Omitted optional parts keep their earlier values, and malformed
                // numbers, booleans or enum names throw from Convert or Enum.Parse.
                String[] splittedValue = command.Value.Split(',');
                String[] coordinates = splittedValue[0].Split('x');

                // The start is wherever the rock stands now, and every later roll is reset to this
                // point.
                this.RollStartPoint = this.Position;
                this.RollEndPoint = new CCPoint(Convert.ToSingle(coordinates[0], CultureInfo.InvariantCulture), Convert.ToSingle(coordinates[1], CultureInfo.InvariantCulture));
                this.MyFromDark = Convert.ToBoolean(splittedValue[1], CultureInfo.InvariantCulture);

                if (splittedValue.Length > 2)
                {
                    this.MyJumpDistance = Convert.ToSingle(splittedValue[2], CultureInfo.InvariantCulture);
                }

                if (splittedValue.Length > 3)
                {
                    this.MyEndType = (RollEndTypes)Enum.Parse(typeof(RollEndTypes), splittedValue[3]);
                }

                this.MyDirectionUnit = this.RollEndPoint - this.RollStartPoint;
                // Dividing by its own length gives the unit vector used to pick the facing.
                this.MyDirectionUnit /= this.MyDirectionUnit.Length;
                this.Direction = GetDirectionFromRatio(this.MyDirectionUnit.X, this.MyDirectionUnit.Y, false);

                this.RunRollAnimation();

                return false;
            }

            return base.ProcessSingleCommand(command);
        }

        private void RunRollAnimation()
        {
            // Resets everything a previous roll changed: the running actions, the position, the
            // shadow's half scale and hidden state left by a hop, and the hit flag. The rock
            // itself stays hidden until the CCShow at the start of the sequence.
            this.StopAllActions();
            this.Shadow.StopAllActions();
            this.Position = this.RollStartPoint;
            this.Visible = false;
            this.Shadow.Scale = 1;
            this.Shadow.Visible = true;
            this.CanHitPlayer = true;

            CCPoint rollMove = this.RollEndPoint - this.RollStartPoint;
            // Roll speed is 80 units/s, so a 160-unit roll takes 2 s.
            float duration = rollMove.Length / CNRockSprite.MyMoveSpeed;

            List<CCFiniteTimeAction> actions = new List<CCFiniteTimeAction>();
            actions.Add(new CCShow());
            actions.Add(new CNMoveBy(duration, rollMove, this.LevelLayer, false));
            if (this.MyJumpDistance > 0)
            {
                // With a jump distance of 80, jumpDuration is 1 s. Over 0.125 s the shadow shrinks
                // to half, slides 80/24 ≈ 3.3 units ahead and hides, while the rock jumps 80
                // further units along the direction on a 16-unit-high arc.
                float jumpDuration = this.MyJumpDistance / CNRockSprite.MyMoveSpeed;

                //lift
                List<CCFiniteTimeAction> upActions = new List<CCFiniteTimeAction>();
                CNEaseSineIn shrink = new CNEaseSineIn(new CCScaleTo(jumpDuration / 8, 0.5f));
                CCMoveBy liftUp = new CCMoveBy(jumpDuration / 8, this.MyDirectionUnit * this.MyJumpDistance / 24);
                CCSpawn actImitateJump = new CCSpawn(shrink, liftUp);
                upActions.Add(actImitateJump);
                upActions.Add(new CCHide());
                
                //shadow
                actions.Add(new CCCallFuncND(this.RunShadowJumpAction, 
                    new CCSequence(upActions.ToArray())));
                

                actions.Add(new CCJumpBy(jumpDuration, this.MyDirectionUnit * this.MyJumpDistance, this.MyJumpDistance / 5f, 1));
            }
            else
            {
                // Without a hop, the shadow simply disappears when the ground roll ends.
                actions.Add(new CCCallFuncND(this.RunShadowJumpAction, null));
            }

            actions.Add(new CCCallFunc(this.RunRollAnimationEnd));
            this.RunAction(new CCSequence(actions.ToArray()));

            CCAction animateAction = null;
            // The looping roll animation runs alongside the movement sequence. Down, DownLeft and
            // DownRight fall through to the default, forward vertical animation.
            switch (this.Direction)
            {
                case ItemDirections.Left:
                    animateAction = ((CCRepeatForever)this.GetActionListFromDirection(ItemDirections.Right, false)[ItemAnimations.Attack1]).Reverse();
                    break;
                case ItemDirections.Right:
                    animateAction = (CCRepeatForever)this.GetActionListFromDirection(ItemDirections.Right, false)[ItemAnimations.Attack1];
                    break;
                case ItemDirections.Up:
                case ItemDirections.UpLeft:
                case ItemDirections.UpRight:
                    animateAction = ((CCRepeatForever)this.GetActionListFromDirection(ItemDirections.Right, false)[ItemAnimations.Attack2]).Reverse();
                    break;
                default:
                    animateAction = (CCRepeatForever)this.GetActionListFromDirection(ItemDirections.Right, false)[ItemAnimations.Attack2];
                    break;
            }
           
            this.RunAction(animateAction);

            // A roll from the dark starts black and brightens to full colour over 0.25 s.
            if (this.MyFromDark)
            {
                this.Color = new CCColor3B(0, 0, 0);
                CCTintTo changeColor = new CCTintTo(0.25f, 255, 255, 255);
                this.RunAction(changeColor);
            }

            if (Settings.PlaySound)
            {
                // The loop's id is stored so RunShadowJumpAction or RunRollAnimationEnd can stop
                // it.
                this.RollSoundId = CCSimpleAudioEngine.SharedEngine.PlayEffect("RockRoll", true);
            }
        }

        private void RunShadowJumpAction(CCNode node, Object data)
        {
            // Runs when the ground roll ends: the rock stops hitting for the hop and end
            // animation, and HitItems is emptied.
            this.CanHitPlayer = false;
            this.HitItems.Clear();
            if (data == null)
            {
                this.Shadow.Visible = false;
            }
            else
            {
                // data is the shadow's shrink-and-hide sequence built in RunRollAnimation.
                this.Shadow.RunAction((CCSequence)data);
            }

            if (this.RollSoundId > Int32.MinValue)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(this.RollSoundId);
                this.RollSoundId = Int32.MinValue;
            }
        }

        private void RunRollAnimationEnd()
        {
            // Stopping all actions also ends the repeating roll animation and any tint still
            // running.
            this.StopAllActions();
            
            //run animation
            List<CCFiniteTimeAction> actions = new List<CCFiniteTimeAction>();
            switch (this.MyEndType)
            {
                case RollEndTypes.Explode:
                    actions.Add((CCAnimate)this.GetActionListFromDirection(ItemDirections.Right, false)[ItemAnimations.Hit]);
                    break;
                case RollEndTypes.Splash:                    
                    actions.Add(new CCCallFunc(this.PlaySplashSound));
                    actions.Add((CCAnimate)this.GetActionListFromDirection(ItemDirections.Right, false)[ItemAnimations.Fall]);
                    break;
            }
            actions.Add(new CCHide());
            // After the end animation, the hidden rock waits MyNextRollDelay (3 s) and starts the
            // next roll, so the cycle repeats with the same points.
            actions.Add(new CCDelayTime(this.MyNextRollDelay));
            actions.Add(new CCCallFunc(this.RunRollAnimation));
            this.RunAction(new CCSequence(actions.ToArray()));

            // Stops the roll sound if RunShadowJumpAction has not already done so.
            if (this.RollSoundId > Int32.MinValue)
            {
                CCSimpleAudioEngine.SharedEngine.StopEffect(this.RollSoundId);
                this.RollSoundId = Int32.MinValue;
            }
        }

        private void PlaySplashSound()
        {
            if (Settings.PlaySound)
            {
                //play only if rock is inside visible screen
                if (this.LevelLayer.GetVisibleScreenRect().IntersectsRect(this.BoundingBox))
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("SplashIn");
                }
            }
        }

        public override List<List<CCPoint>> GetAttackPolygons()
        {
            // Every rock uses the same attack shape from the shared shape cache.
            return CNShapeCache.SharedShapeCache.ShapeFromKey("Rock_Attack");
        }
    }
}
