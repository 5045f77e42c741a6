/*
 * Points a looping arrow marker at a randomly chosen scarecrow on screen. The arrow sprite is
 * created once in the constructor and added to the play area. Each enemy update starts a new arrow
 * sequence only when none is running. The last step of that sequence calls the picker again, so
 * the arrow keeps moving between visible scarecrows until none is on screen.
 */
using System;
using System.Collections.Generic;
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
    public class ScareCrowAI : EnemyAIBase
    {
        private CCSprite MyArrowSprite;
        private CCSequence MyArrowAnimation;
        /// <summary>
        /// True while a queued arrow sequence will call RunNextArrowAnimation back; UpdateEnemy
        /// checks it so that sequences never stack.
        /// </summary>
        private bool MyRunningArrowAnimation;
        private List<CNEnemySpriteBase> MyAvailableScareCrows = new List<CNEnemySpriteBase>();

        public ScareCrowAI(CNLevel levelLayer) : base(levelLayer)
        {
            InitArrow();
        }

        #region ArrowAnimation

        private void InitArrow()
        {
            MyArrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LocationArrow_0.png"));
            // Bottom-centre anchor puts the base of the arrow at the position chosen in
            // RunNextArrowAnimation, so it stands on top of the scarecrow.
            MyArrowSprite.AnchorPoint = new CCPoint(0.5f, 0);
            MyArrowSprite.Visible = false;
            MyLevelLayer.PlayAreaLayer.AddChild(MyArrowSprite, General.ZOrderStart);
        }

        private void RunNextArrowAnimation()
        {
            // Cleared first so that, if no scarecrow is visible, the next UpdateEnemy retries the
            // search.
            MyRunningArrowAnimation = false;
            CCRect rect = MyLevelLayer.GetVisibleScreenRect();
            // MyAvailableScareCrows is only a scratch buffer: it is filled with scarecrows whose
            // RealPosition lies in the visible rect and emptied again at the end of every call.
            foreach (CNEnemySpriteBase spriteBase in Members)
            {
                if (rect.ContainsPoint(spriteBase.RealPosition))
                {
                    MyAvailableScareCrows.Add(spriteBase);
                }
            }
            if (MyAvailableScareCrows.Count > 0)
            {
                CNEnemySpriteBase ScareCrow = MyAvailableScareCrows[CCRandom.Next(MyAvailableScareCrows.Count)];
                // Placed 4 units below the top of the chosen scarecrow's content height.
                MyArrowSprite.Position = new CCPoint(ScareCrow.PositionX, ScareCrow.PositionY + ScareCrow.ContentSize.Height - 4);
                // Sequence: wait 2 s, show, play frames 0 to 6, bob with four 4-unit jumps over 2
                // s, play frames 6 back to 0, hide, then call this method again to pick the next
                // target.
                MyArrowSprite.RunAction(new CCSequence(new CCDelayTime(2),  new CCShow(), General.CreateAnimation("LocationArrow", 0.075f, 0, 6), 
                    new CCJumpBy(2, CCPoint.Zero, 4, 4), General.CreateAnimation("LocationArrow", 0.075f, 6, 0), new CCHide(), new CCCallFunc(RunNextArrowAnimation)));
                MyRunningArrowAnimation = true;
            }
            MyAvailableScareCrows.Clear();
        }

        #endregion

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            // Every enemy update reaches here, but the flag turns all calls into no-ops while an
            // arrow cycle is running.
            if (!MyRunningArrowAnimation)
                RunNextArrowAnimation();
        }

        #region Public Methods

        public override bool IsScrollPointIndependent()
        {
            return true;
        }
        
        public override void CleanUp()
        {
            base.CleanUp();
            MyArrowSprite.RemoveFromParentAndCleanup(true);
            MyArrowAnimation = null;
        }

        #endregion
    }
}
