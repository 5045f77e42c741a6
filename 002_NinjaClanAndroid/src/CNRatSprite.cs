/*
 * Animates an ambient rat that scurries around the spot where its wandering began. Each
 * ProceedWithAnimation call picks a random nearby target, moves there and schedules itself again,
 * so once started the wandering loops on its own.
 */
using Cocos2D;
using System.Collections.Generic;

namespace SyteVik
{
    public class CNRatSprite : CNItemSpriteBase
    {
        /// <summary>
        /// Centre of the wandering area, captured on the first ProceedWithAnimation call.
        /// </summary>
        private CCPoint MyStartPosition;

        public ItemAnimations CurrentAnimation { get; set; }

        public CNRatSprite(CNLevel levelLayer)
            : base(levelLayer)
        {
            this.InitRat();
        }

        private void InitRat()
        {
            this.InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Rat_0.png"));
            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0);

            this.CreateDirectionAnimations(this.MyRightAnimations, ItemDirections.Right);
            this.CreatedScrollPointIndex = this.LevelLayer.CurrentScrollPointIndex;
            this.CurrentAnimation = ItemAnimations.None;
        }

        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {            
            // Two frames, 0.25 s each, looped forever. Only the Right table is built; FlipX
            // mirrors it for leftward moves.
            CCAnimation walkAnimation = new CCAnimation() { DelayPerUnit = 0.25f };
            walkAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Rat_0.png"));
            walkAnimation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Rat_1.png"));
            CCAnimate walk = new CCAnimate(walkAnimation);
            animations.Add(ItemAnimations.Walk, new CCRepeatForever(walk));
        }

        public void ProceedWithAnimation()
        {
            // CurrentAnimation is None only before the first call, so the start point is fixed
            // once.
            if (this.CurrentAnimation == ItemAnimations.None)
            {
                this.MyStartPosition = this.Position;
            }

            // All actions stop and the walk loop restarts on every step.
            this.StopAllActions();

            // The target lies within 10 units horizontally and 2 vertically of the start point,
            // not of the current position.
            float x = this.MyStartPosition.X + (10 - (float)CNRatSprite.MyRandom.NextDouble() * 20);
            float y = this.MyStartPosition.Y + (2 - (float)CNRatSprite.MyRandom.NextDouble() * 4);

            CCPoint targetPosition = new CCPoint(x, y);
            this.FlipX = x < this.Position.X;

            // Duration is the target's distance from the start point divided by 5, whatever the
            // current position. For example, a target 10 units from the start takes 2 s.
            CCMoveBy step = new CCMoveTo((targetPosition - this.MyStartPosition).Length / 5, targetPosition);
            CCCallFunc nextStep = new CCCallFunc(this.ProceedWithAnimation);
            this.RunAction(new CCSequence(step, nextStep));
            this.RunAction(this.MyRightAnimations[ItemAnimations.Walk]);
            this.CurrentAnimation = ItemAnimations.Walk;
        }

        /// <summary>
        /// One generator shared by all rats.
        /// </summary>
        private static CCFastRandom MyRandom = new CCFastRandom((int)General.GetRandomSeed());
    }
}
