/*
 * Moves a node by a fixed offset over a duration while other code may move it too, and keeps its
 * draw order tied to its Y. Each Update adds only the share of the offset gained since the last
 * step. For item sprites the action works on RealPosition. With border checking on, the action
 * asks the level layer whether the step collides and skips the step if it does.
 */
using Cocos2D;

namespace SyteVik
{
	public class CNMoveBy : CCActionInterval
	{
		protected CCPoint m_positionDelta;
		protected CCPoint m_endPosition;
		protected CCPoint m_startPosition;
		protected CCPoint m_previousPosition;
		protected float m_previousTime;

		protected CNLevel MyLevelLayer;

		protected bool MyCheckBorder = true;
		/// <summary>
		/// The value int.MinValue means that no z-order anchor offset is applied.
		/// </summary>
		protected float MyZOrderAnchor = int.MinValue;

		public CNMoveBy(float duration, CCPoint position, CNLevel levelLayer, bool checkBorder = true, float zOrderAnchor = int.MinValue)
		{
			InitWithDuration(duration, position);

			MyLevelLayer = levelLayer;
			MyCheckBorder = checkBorder;
			MyZOrderAnchor = zOrderAnchor;
		}

		protected virtual bool InitWithDuration(float duration, CCPoint position)
		{
			// Here we set our move specific variables.
			if (InitWithDuration(duration))
			{
				m_positionDelta = position;

				return true;
			}

			return false;
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			// Determine starting sprite position.
			base.StartWithTarget(target);
			m_previousPosition = m_startPosition = (m_pTarget is CNItemSpriteBase) ? ((CNItemSpriteBase)m_pTarget).RealPosition : m_pTarget.Position;
			m_previousTime = 0;
		}

		public override void Update(float time)
		{
			if (m_pTarget != null)
			{
				// Reads the current position in the space the move uses: RealPosition for item
				// sprites, position minus AnchorDiff for throw items, and the plain position
				// otherwise.
				CCPoint pos_vel = (m_pTarget is CNItemSpriteBase) ? ((CNItemSpriteBase)m_pTarget).RealPosition : (m_pTarget is CNThrowItem) ? m_pTarget.Position - ((CNThrowItem)m_pTarget).AnchorDiff : m_pTarget.Position;
				CCPoint diff = pos_vel - m_previousPosition;
				m_startPosition = m_startPosition + diff;

                // Only the progress gained since the previous step is applied: with an offset of
                // (100,0) and time going from 0.3 to 0.5, the node moves 20 along X.
                CCPoint posDelta = m_positionDelta * (time - (m_previousTime));

                // Non-item targets and paused item sprites move without any border check.
                if (!(m_pTarget is CNItemSpriteBase))
                {
                    m_pTarget.Position += posDelta;
                }
                else if (m_pTarget is CNItemSpriteBase && ((CNItemSpriteBase)m_pTarget).Paused)
                {
                    ((CNItemSpriteBase)m_pTarget).RealPosition += posDelta;
                }
				else if (!MyCheckBorder)
				{
					if (m_pTarget is CNItemSpriteBase)
					{
						((CNItemSpriteBase)m_pTarget).RealPosition += posDelta;
					}
					else
					{
						m_pTarget.Position += posDelta;
					}
				}
				else
				{
					// A step that would hit a border, or already has, is dropped rather than
					// shortened, so the node stays still for that frame.
					CollisionResult cRes = MyLevelLayer.CheckBorderCollision(pos_vel, posDelta, false, m_pTarget is CNLevelEndBossBase);

					if(!cRes.WillCollide && !cRes.Collided)
					{
						if (m_pTarget is CNItemSpriteBase)
						{
							((CNItemSpriteBase)m_pTarget).RealPosition += posDelta;
						}
						else
						{
							m_pTarget.Position += posDelta;
						}
					}
				}

				int yPos = (int)((m_pTarget is CNItemSpriteBase) ? ((CNItemSpriteBase)m_pTarget).RealPosition.Y : (m_pTarget is CNThrowItem) ? m_pTarget.Position.Y - ((CNThrowItem)m_pTarget).AnchorDiff.Y : m_pTarget.Position.Y);
				if(MyZOrderAnchor != int.MinValue)
				{
					yPos += (int)(m_pTarget.ContentSize.Height * MyZOrderAnchor);
				}
				// A lower Y gives a higher z-order, so nodes further down draw on top. The anchor
				// adds a fraction of the content height to the Y that is used.
				m_pTarget.Parent.ReorderChild(m_pTarget, General.ZOrderStart - yPos);

                if(m_pTarget is CNItemSpriteBase)
                {
                    m_previousPosition = new CCPoint(((CNItemSpriteBase)m_pTarget).RealPosition);
                }
                else
                {
                    m_previousPosition = new CCPoint(m_pTarget.Position);
                }

				m_previousTime = time;
			}
		}

		public override void Stop()
		{
			base.Stop();

			MyLevelLayer = null;
		}
	}
}
