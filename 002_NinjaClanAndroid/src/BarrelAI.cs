/*
 * Updates barrel sprites each frame according to their current animation: None runs the attack
 * state, Collect runs the collect state while the barrel is still visible, and Fall removes the
 * barrel from the scene and from the group. In networked play, each barrel then handles the oldest
 * event in its multiplayer event queue. The group does not depend on scroll points.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input.Touch;
using Cocos2D;
using Microsoft.Xna.Framework;

namespace SyteVik
{
    public class BarrelAI : NonEnemyAIBase
    {
        public BarrelAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        public override void Update(float time)
        {
			var mapRect = MyLevelLayer.GetVisibleScreenRect();

			for (int i = 0; i < Members.Count; i++)
            {
                var barrel = (CNBarrelSprite)Members[i];

                if (barrel.CurrentAnimation == ItemAnimations.None)
                {
                    barrel.UpdateAttackState();
                }
                else if (barrel.CurrentAnimation == ItemAnimations.Collect && barrel.Opacity != 0)
                {
                    barrel.UpdateCollectState();
                }
				else if (barrel.CurrentAnimation == ItemAnimations.Fall)
				{
					// The barrel leaves both the scene and this list; i-- keeps the loop index in
					// step with the shortened list.
					barrel.RemoveFromParentAndCleanup(true);
                    Members.Remove(barrel);
                    i--;
				}

				// Only the first queued event is tried each frame; it is removed and disposed only
				// when PreProcessMultiPlayerCommand returns true, otherwise it is tried again next
				// frame.
				if (Settings.IsLocalPlay() == false && barrel.MultiPlayerEventDatas.Count > 0)
				{
					CNMultiplayerEventData reaction = barrel.MultiPlayerEventDatas[0];

					if (barrel.PreProcessMultiPlayerCommand(reaction) == true)
					{
						barrel.MultiPlayerEventDatas.RemoveAt(0);
						reaction.Dispose();
					}
				}
			}
            
            base.Update(time);
        }

        public override bool IsScrollPointIndependent()
        {
            return true;
        }
    }
}
