/*
 * Lets crossbows fire at nearby players. Each frame, every crossbow handles a queued multiplayer
 * event. When a crossbow is idle and this device makes AI decisions, it looks for a player within
 * two size units and within 45 degrees of its facing, and shoots one arrow at the first match.
 * Arrows already in flight are then advanced, and the base update runs last.
 */
using Cocos2D;
using System;

namespace SyteVik
{
    class CrossbowAI : NonEnemyAIBase
    {
        public CrossbowAI(CNLevel levelLayer)
            : base(levelLayer)
        {
        }

        public override void Update(float time)
        {
            for (int i = 0; i < Members.Count; i++)
            {
                CNCrossbowSprite crossbowSprite = (CNCrossbowSprite) Members[i];
                // In networked play at most one queued event is handled per crossbow per frame. It
                // is removed and disposed only when PreProcessMultiPlayerCommand accepts it;
                // otherwise the same event is retried next frame.
                if (!Settings.IsLocalPlay() && crossbowSprite.MultiPlayerEventDatas.Count > 0)
                {
                    CNMultiplayerEventData eventData = crossbowSprite.MultiPlayerEventDatas[0];
                    if (crossbowSprite.PreProcessMultiPlayerCommand(eventData))
                    {
                        crossbowSprite.MultiPlayerEventDatas.RemoveAt(0);
                        eventData.Dispose();
                    }
                }
                if (crossbowSprite.CurrentAnimation == ItemAnimations.Idle && Settings.IsAIDecider())
                {
                    foreach (CNPlayerSprite playerSprite in AI.Players)
                    {
                        CCPoint diffPoint = crossbowSprite.Position - playerSprite.RealPosition;
                        float distance = diffPoint.Length;
                        float angle = GetAngleBetweenPoints(crossbowSprite.Position, playerSprite.RealPosition);
                        // The raw angle is 0 for a player straight below, 90 to the left, 180
                        // above and -90 to the right. Each case shifts it so that 0 means straight
                        // ahead. For Right, -90 first becomes 270, then drops to 0.
                        switch (crossbowSprite.Direction)
                        {
                            case ItemDirections.Up:
                                angle -= 180;
                                break;
                            case ItemDirections.Right:
                                if (angle < 0)
                                {
                                    angle += 360;
                                }
                                angle -= 270;
                                break;
                            case ItemDirections.Left:
                                angle -= 90;
                                break;
                        }
                        if (distance < General.SizeConstant * 2 && Math.Abs(angle) <= 45)
                        {
                            // -diffPoint / distance is the unit vector from crossbow to player.
                            // The break lets only the first matching player draw a shot this
                            // frame.
                            crossbowSprite.ShootArrow(- diffPoint / distance, -1);
                            break;
                        }
                    }
                }
                if (crossbowSprite.ThrownItems.Count > 0)
                {
                    crossbowSprite.UpdateThrownItems();
                }
            }
            base.Update(time);
        }

        public override bool IsScrollPointIndependent()
        {
            return true;
        }

        private float GetAngleBetweenPoints(CCPoint pointA, CCPoint pointB)
        {
            float angle = -1 * CCMathHelper.ToDegrees((float) Math.Atan2(pointA.Y - pointB.Y, pointA.X - pointB.X)) + 90;
            return angle;
        }
    }
}
