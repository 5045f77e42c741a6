/*
 * A dog enemy sprite. It starts on the first right-running frame, anchored at its bottom centre.
 * It builds idle, run and attack animations for five directions, from Up through Right to Down.
 * Idle is a single frame. Walk loops the run frames inside a speed wrapper at normal speed, and
 * Attack1 loops the attack frames forever.
 */
using Cocos2D;
using CocosDenshion;
using Microsoft.Xna.Framework.Media;
using System.Collections.Generic;

namespace SyteVik
{
    public class CNDogSprite : CNEnemySpriteBase
    {
        public CNDogSprite(CNLevel levelLayer) : base(levelLayer)
        {
            InitDog();
        }

        private void InitDog()
        {
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Dog_Run_Right_0.png"));
            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0f);

            // create animations
            CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

            CurrentAction = EnemyActions.Idle;
            // Set after the animations are built, together with the starting action.
            MyAnchorDiff = new CCPoint(0, 5);
        }

        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            string directionPrefix = GetDirectionPrefix(direction, true);

            animations.Add(ItemAnimations.Idle, CreateAnimation("Dog", "Run", directionPrefix, float.Epsilon, 0, 0));
            // CCSpeed starts at 1, so the run loop plays at its authored pace until the speed
            // wrapper is changed.
            animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("Dog", "Run", directionPrefix, 0.075f, 0, 3)), 1f));
            animations.Add(ItemAnimations.Attack1, new CCRepeatForever(CreateAnimation("Dog", "Attack", directionPrefix, 0.075f, 0, 4)));
        }
    }
}
