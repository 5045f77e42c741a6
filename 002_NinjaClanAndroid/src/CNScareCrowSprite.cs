/*
 * Places a scarecrow enemy that stays put: it takes hits without moving, jumping or bleeding, and
 * it blocks the level through a border polygon. Every Position assignment rebuilds that polygon
 * from the cached barrel border shape, and the polygon is registered with the level only once.
 * Player hits play a two-stage shake, then return to the idle frame through AnimateHitEnded.
 */
namespace SyteVik
{
    using System.Collections.Generic;
    using Cocos2D;

    public class CNScareCrowSprite : CNEnemySpriteBase
    {
        #region Properties
        /// <summary>
        /// Fixed at construction. It picks the sprite frame prefix for every animation, and all of
        /// them are stored in MyRightAnimations.
        /// </summary>
        private ItemDirections MyScareCrowDirection = ItemDirections.None;

        /// <summary>
        /// Created on the first Position set and added once to the level's border polygons. Later
        /// sets reuse it, so the level keeps a single entry for this scarecrow.
        /// </summary>
        private Collision MyScareCrowBorderCollision = null;
        public override CCPoint Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                // Set first so that this.Position below reads the new value when the shape points
                // are offset.
                base.Position = value;

                if (this.MyScareCrowBorderCollision == null)
                {
                    this.MyScareCrowBorderCollision = new Collision();
                    LevelLayer.Polygons[PolygonTypes.Border].Add(this.MyScareCrowBorderCollision);
                }

                // The points are rebuilt from scratch from the first polygon of Barrel_Border,
                // shifted by the position. A shape point (-5, 0) with the scarecrow at (100, 40)
                // becomes (95, 40). UpdateCollisionData then runs on the complete list.
                this.MyScareCrowBorderCollision.Points.Clear();
                var points = CNShapeCache.SharedShapeCache.ShapeFromKey("Barrel_Border")[0];
                for (int i = 0; i < points.Count; i++)
                {
                    this.MyScareCrowBorderCollision.Points.Add(this.Position + points[i]);
                }
                this.MyScareCrowBorderCollision.UpdateCollisionData();
            }
        }
        #endregion

        #region Constructors
        public CNScareCrowSprite(CNLevel levelLayer, ItemDirections direction)
            : base(levelLayer)
        {
            this.MyScareCrowDirection = direction;
            this.InitScareCrow();
        }
        #endregion

        #region Methods
        private void InitScareCrow()
        {
            this.InitWithSpriteFrame(
                CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Scarecrow_" + GetDirectionPrefix(this.MyScareCrowDirection, true) + "_0.png"));

            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0f);
            this.MyAnchorDiff = new CCPoint(0f, 5f * 1f);
            // Only the right-facing dictionary is filled, built with the scarecrow's own
            // direction, so every lookup in this class goes to MyRightAnimations whichever way it
            // faces.
            this.CreateDirectionAnimations(this.MyRightAnimations, this.MyScareCrowDirection);
        }

        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            string directionPrefix = GetDirectionPrefix(direction, true);

            // Idle is a finite animation with both index arguments at 0 and an epsilon delay, not
            // a repeating one.
            animations.Add(
                ItemAnimations.Idle,
                CreateAnimation(
                    "Scarecrow_" + directionPrefix,
                    float.Epsilon,
                    0,
                    0));

            // Hit plays the same 0 to 3 range twice, the second pass slower (0.075 s against 0.05
            // s). It has to stay finite because AnimatePlayerHit casts it into a CCSequence.
            animations.Add(
                ItemAnimations.Hit,
                new CCSequence(
                    CreateAnimation(
                        "Scarecrow_" + directionPrefix,
                        0.05f,
                        0,
                        3),
                    CreateAnimation(
                        "Scarecrow_" + directionPrefix,
                        0.075f,
                        0,
                        3)));
        }

        public override void AnimatePlayerHit(CNItemSpriteBase player, int energy, bool shouldFall, bool canBlock = true, bool shouldFlyOff = false, float flyOffRatio = 0)
        {
            // Stopping first cancels a hit sequence that is still running, so a rapid second hit
            // restarts the shake instead of overlapping it. The attacker, energy and options are
            // not used.
            this.StopAllActions();

            CCCallFunc animationEnded = new CCCallFunc(this.AnimateHitEnded);
            this.RunAction(new CCSequence((CCFiniteTimeAction)this.MyRightAnimations[ItemAnimations.Hit], animationEnded));

            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("BarrelHit");
            }
        }

        /// <summary>
        /// Thrown items get no animation or sound here.
        /// </summary>
        public override void AnimateThrownItemHit(CNThrowItem item, EnemyActions enemyAction, int energy)
        {
        }

        protected override void AnimateHitEnded()
        {
            // Runs after the hit sequence ends; it sets the state back to Idle and shows the idle
            // animation.
            this.CurrentAction = EnemyActions.Idle;
            this.RunAction(this.MyRightAnimations[ItemAnimations.Idle]);
        }

        public override List<List<CCPoint>> GetBodyPolygons()
        {
            // The body test uses the whole Barrel_All shape, while the border polygon above uses
            // Barrel_Border.
            return CNShapeCache.SharedShapeCache.ShapeFromKey("Barrel_All");
        }

        public override bool CanMoveByHit()
        {
            return false;
        }

        public override bool CanJumpByHit()
        {
            return false;
        }

        public override bool CanBleed()
        {
            return false;
        }
        #endregion
    }
}
