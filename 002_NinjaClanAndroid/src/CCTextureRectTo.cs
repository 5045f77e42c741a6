/*
 * Animates a sprite's texture rectangle from the one it holds when the action starts to a fixed
 * end rectangle, changing origin and size linearly. The end rectangle is stored at construction.
 * StartWithTarget captures the start rectangle and the four deltas, and Update applies start plus
 * delta times progress, so StartWithTarget must run before any Update.
 */
using Cocos2D;

namespace SyteVik
{
	public class CCTextureRectTo : CCActionInterval
	{
		protected float m_XDelta;
		protected float m_YDelta;
		protected float m_WidthDelta;
		protected float m_HeightDelta;
		protected CCRect m_endRect;
		protected CCRect m_startRect;
		protected CCRect m_previousRect;

		public CCTextureRectTo(float duration, CCRect rectTo)
		{
			InitWithDuration(duration, rectTo);
		}

		protected CCTextureRectTo(CCTextureRectTo rectTo) : base(rectTo)
		{
			InitWithDuration(rectTo.m_fDuration, rectTo.m_endRect);
		}

		protected bool InitWithDuration(float duration, CCRect rectTo)
		{
			if (InitWithDuration(duration))
			{
				m_endRect = rectTo;

				return true;
			}

			return false;
		}

		public override object Copy(ICCCopyable zone)
		{
			if (zone != null)
			{
				CCTextureRectTo rectTo = (CCTextureRectTo)zone;
				base.Copy(zone);
				rectTo.InitWithDuration(m_fDuration, m_endRect);

				return rectTo;
			}
			else return new CCTextureRectTo(this);
		}

		public override void Update(float time)
		{
			if (m_pTarget != null)
			{
				// Each component moves linearly with progress: at time 0.5, a start of (0,0,10,10)
				// and an end of (20,0,30,10) give (10,0,20,10).
				CCRect targetRect = new CCRect(m_startRect.Origin.X + m_XDelta * time, m_startRect.Origin.Y + m_YDelta * time, m_startRect.Size.Width + m_WidthDelta * time, m_startRect.Size.Height + m_HeightDelta * time);
				((CCSprite)m_pTarget).TextureRect = targetRect;
			}
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			m_startRect = ((CCSprite)target).TextureRect;
			m_XDelta = m_endRect.Origin.X - m_startRect.Origin.X;
			m_YDelta = m_endRect.Origin.Y - m_startRect.Origin.Y;
			m_WidthDelta = m_endRect.Size.Width - m_startRect.Size.Width;
			m_HeightDelta = m_endRect.Size.Height - m_startRect.Size.Height;
		}
	}
}
