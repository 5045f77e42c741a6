/*
 * Drives an ambient bird sprite: a loop of idle, walk and eat steps chosen at random around where
 * the bird started, a fly-away that ends by removing the sprite, and, for crows, a scripted
 * landing followed by an endless sitting loop. Each step schedules the next through a callback at
 * the end of its action sequence, with a looping frame animation run alongside. All birds share
 * one static random generator. Only right-facing animations are built, and left is shown by FlipX.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Cocos2D;
using CocosDenshion;

using Microsoft.Xna.Framework;
using System.Globalization;
#endregion

namespace SyteVik
{
    public class CNBirdSprite : CNItemSpriteBase
    {
        public ItemAnimations CurrentAnimation{get; set;} 
        CCPoint MyStartPosition;

        static CCFastRandom MyRandom = new CCFastRandom((int)General.GetRandomSeed());
        /// <summary>
        /// Walk band width around the start X, giving plus or minus 5. It is also the distance left
        /// for the landing step at the end of a landing flight.
        /// </summary>
        const float MyWalkRange = 10.0f;

        string MyBirdTypePrefix = string.Empty;

        public CNBirdSprite(BirdType birdType, CNLevel levelLayer) : base(levelLayer)
        {
            switch (birdType)
            {
                case BirdType.Pigeon:
                    MyBirdTypePrefix = "Pigeon";
                    break;
                case BirdType.Seagull:
                    MyBirdTypePrefix = "Seagull";
                    break;
                case BirdType.Crow:
                    MyBirdTypePrefix = "Crow";
                    break;
                // Unknown types leave the prefix empty, so frame names start with _Walk.
                default:
                    // Unknown bird type.
                    break;
            }
            InitBird();
        }

        private void InitBird()
        {
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(MyBirdTypePrefix + "_Walk_0.png"));
            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0.0f);
            CreateDirectionAnimations(this.MyRightAnimations, ItemDirections.Right);
            this.CreatedScrollPointIndex = LevelLayer.CurrentScrollPointIndex;
            this.CurrentAnimation = ItemAnimations.None;
        }

        /// <summary>
        /// Idle shows the first walk frame with a near-zero delay. Only crows get Land, LookLeft,
        /// LookRight and Sit. The last three are single CCAnimate actions rather than forever loops
        /// because ProceedWithSitAnimation casts them to CCAnimate to place them in a sequence. As
        /// a result, the Sit and Land commands rely on entries that exist only for crows.
        /// </summary>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation(MyBirdTypePrefix + "_Walk", float.Epsilon, 0, 0)));
            animations.Add(ItemAnimations.Walk, new CCRepeatForever(CreateAnimation(MyBirdTypePrefix + "_Walk", 0.15f, 0, 1)));
            animations.Add(ItemAnimations.Eat, new CCRepeatForever(CreateAnimation(MyBirdTypePrefix + "_Eat", 0.15f, 0, 1)));
            animations.Add(ItemAnimations.Fly, new CCRepeatForever(CreateAnimation(MyBirdTypePrefix + "_Fly", 0.15f, 0, 1)));
            if (MyBirdTypePrefix == "Crow")
            {
                animations.Add(ItemAnimations.Land, new CCRepeatForever(CreateAnimation(MyBirdTypePrefix + "_Landing", 0.15f, 0, 2)));
                animations.Add(ItemAnimations.LookLeft, CreateAnimation(MyBirdTypePrefix + "_LookLeft", float.Epsilon, 0, 0));
                animations.Add(ItemAnimations.LookRight, CreateAnimation(MyBirdTypePrefix + "_LookRight", float.Epsilon, 0, 0));
                animations.Add(ItemAnimations.Sit, CreateAnimation(MyBirdTypePrefix + "_Sitting", float.Epsilon, 0, 0));
            }
        }

        /// <summary>
        /// Picks the next ambient step and schedules itself again when that step ends. The first
        /// call records the start position that all walks are measured from. When reached at the
        /// end of FlyAway, the bird is marked Hit and removed. Otherwise Next(150) picks idle, walk
        /// or eat with roughly equal odds.
        /// </summary>
        public void ProceedWithAnimation()
        {
            if (this.CurrentAnimation == ItemAnimations.None)
            {
                MyStartPosition = this.Position;
            }
            this.StopAllActions();

            if (this.CurrentAnimation == ItemAnimations.Fly)
            {
                this.CurrentAnimation = ItemAnimations.Hit;
                RemoveFromParentAndCleanup(true);
                return;
            }

            int rnd = MyRandom.Next(150);
            if (rnd < 50)
            {
                CCDelayTime time = new CCDelayTime((float)MyRandom.NextDouble());
                CCCallFunc callProceed = new CCCallFunc(ProceedWithAnimation);
                RunAction(new CCSequence(time, callProceed));
                RunAction(MyRightAnimations[ItemAnimations.Idle]);
                CurrentAnimation = ItemAnimations.Idle;
            }
            else if (rnd < 100)
            {
                // The target X lies within 5 of the start and the target Y within 2. Duration is a
                // fifth of the X offset from the start, so a target 3 left of the start takes 0.6
                // s. Targets are always taken from the start point, so the bird stays near it.
                float walkPos = MyStartPosition.X + (5.0f - (float)MyRandom.NextDouble() * MyWalkRange);
                float height = this.MyStartPosition.Y + (2 - (float)MyRandom.NextDouble() * 4);
                this.FlipX = walkPos < this.Position.X;
                CCMoveBy walkRight = new CCMoveTo(Math.Abs((walkPos - MyStartPosition.X) / 5.0f), new CCPoint(walkPos, height));
                CCCallFunc callProceed = new CCCallFunc(ProceedWithAnimation);
                RunAction(new CCSequence(walkRight, callProceed));
                RunAction(MyRightAnimations[ItemAnimations.Walk]);
                this.CurrentAnimation = ItemAnimations.Walk;

                if (Settings.PlaySound)
                {
                    // About one walk in four chirps (Next(100) above 75), and only while the bird
                    // is on screen.
                    if (MyRandom.Next(100) > 75 && LevelLayer.GetVisibleScreenRect().IntersectsRect(this.BoundingBox))
                    {
                        CCSimpleAudioEngine.SharedEngine.PlayEffect("BirdChirp" + (MyRandom.Next(2) + 1));
                    }
                }
            }
            else
            {
                CCDelayTime time = new CCDelayTime((float)MyRandom.NextDouble());
                CCCallFunc callProceed = new CCCallFunc(ProceedWithAnimation);
                RunAction(new CCSequence(time, callProceed));
                RunAction(MyRightAnimations[ItemAnimations.Eat]);
                CurrentAnimation = ItemAnimations.Eat;
            }
        }

        /// <summary>
        /// Flies up by the full game area height and sideways by an eighth to a quarter of its
        /// width in the facing direction, over 1 to 2 s. The closing ProceedWithAnimation call sees
        /// Fly and removes the bird.
        /// </summary>
        public void FlyAway()
        {
            StopAllActions();
            float distance = General.GameAreaSize.Width / 8.0f + General.GameAreaSize.Width / 8.0f * (float)MyRandom.NextDouble();
            CCMoveBy flyRight = new CCMoveBy(1.0f + 1.0f * (float)MyRandom.NextDouble(), new CCPoint(distance * (FlipX ? -1 : 1), General.GameAreaSize.Height));
            CCCallFunc callProceed = new CCCallFunc(ProceedWithAnimation);
            RunAction(new CCSequence(flyRight, callProceed));
            RunAction(MyRightAnimations[ItemAnimations.Fly]);
            this.CurrentAnimation = ItemAnimations.Fly;
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("BirdFlyAway");
            }
        }

        /// <summary>
        /// Handles Animation commands. Sit starts the sitting loop. Land expects a value such as
        /// Land,12x-30, parsed with the invariant culture into the point (12,-30). Both raise the
        /// bird to the top z order among its siblings and return false; anything else goes to the
        /// base class.
        /// </summary>
        protected override bool ProcessSingleCommand(CNCommand command)
        {
            if (command.Name == "Animation")
            {
                if (command.Value.StartsWith("Sit"))
                {
                    ProceedWithSitAnimation();
                    this.Parent.ReorderChild(this, int.MaxValue);
                    this.CurrentAnimation = ItemAnimations.Sit;
                    return false;
                }
                else if (command.Value.StartsWith("Land"))
                {
                    string[] pointString = command.Value.Split(',')[1].Split('x');
                    this.ProceedWithLandingAnimation(new CCPoint(Convert.ToSingle(pointString[0], CultureInfo.InvariantCulture), Convert.ToSingle(pointString[1], CultureInfo.InvariantCulture)));
                    this.Parent.ReorderChild(this, int.MaxValue);
                    this.CurrentAnimation = ItemAnimations.Land;
                    return false;
                }
            }
            return base.ProcessSingleCommand(command);
        }

        /// <summary>
        /// Loops forever by calling itself at the end: look left, pause up to 2 s, sit, pause up to
        /// 3 s, look right, pause up to 2 s, sit, pause up to 3 s.
        /// </summary>
        private void ProceedWithSitAnimation()
        {
            this.StopAllActions();
            CCDelayTime time = new CCDelayTime((float)MyRandom.NextDouble() * 2.0f);
            CCDelayTime time2 = new CCDelayTime((float)MyRandom.NextDouble() * 3.0f);
            CCDelayTime time3 = new CCDelayTime((float)MyRandom.NextDouble() * 2.0f);
            CCDelayTime time4 = new CCDelayTime((float)MyRandom.NextDouble() * 3.0f);
            CCCallFunc callProceed = new CCCallFunc(ProceedWithSitAnimation);
            CCSequence sequence = new CCSequence((CCAnimate)MyRightAnimations[ItemAnimations.LookLeft], time, (CCAnimate)MyRightAnimations[ItemAnimations.Sit], time2, (CCAnimate)MyRightAnimations[ItemAnimations.LookRight], time3, (CCAnimate)MyRightAnimations[ItemAnimations.Sit], time4, callProceed);
            RunAction(sequence);
        }

        /// <summary>
        /// Faces left when the target X is negative, then waits 1 to 3 s before flying.
        /// </summary>
        private void ProceedWithLandingAnimation(CCPoint position)
        {
            this.FlipX = position.X < 0;
            CCDelayTime time = new CCDelayTime(1 + (float)MyRandom.NextDouble() * 2.0f);

            CCCallFuncND callInMiddle = new CCCallFuncND(ProceedWithLandingAnimationPart2, position);
            RunAction(new CCSequence(time, callInMiddle));
            this.CurrentAnimation = ItemAnimations.Land;
        }

        /// <summary>
        /// Splits the path to the target into a flight and a final landing step of length
        /// MyWalkRange. For a path of (30,40), length 50, the landing step is (6,8), and the eased
        /// flight covers (24,32) over 1.5 to 2.5 s.
        /// </summary>
        private void ProceedWithLandingAnimationPart2(CCNode sender, object data)
        {
            CCPoint vector = ((CCPoint)data) - this.Position;
            CCPoint normalized = vector / vector.Length * MyWalkRange;
            vector -= normalized;

            RunAction(MyRightAnimations[ItemAnimations.Fly]);
            CNEaseSineIn landingAction = new CNEaseSineIn(new CCMoveBy(1.5f + (float)MyRandom.NextDouble(), vector));

            CCCallFuncND callAtEnd = new CCCallFuncND(ProceedWithLandingAnimationPart3, normalized);
            RunAction(new CCSequence(landingAction, callAtEnd));
        }

        private void ProceedWithLandingAnimationPart3(CCNode sender, object data)
        {
            // Stopping all actions ends the fly loop before the landing animation starts.
            StopAllActions();
            RunAction(MyRightAnimations[ItemAnimations.Land]);
            CCMoveBy landingAction = new CCMoveBy(0.5f + (float)MyRandom.NextDouble(), ((CCPoint)data));
            CCCallFunc callAtEnd = new CCCallFunc(ProceedWithLandingAnimationPart4);
            RunAction(new CCSequence(landingAction, callAtEnd));
        }

        private void ProceedWithLandingAnimationPart4()
        {
            // Picks a random facing, then starts the endless sitting loop.
            this.FlipX = MyRandom.Next(100) < 50;
            ProceedWithSitAnimation();
            this.CurrentAnimation = ItemAnimations.Sit;
        }
    }
}
