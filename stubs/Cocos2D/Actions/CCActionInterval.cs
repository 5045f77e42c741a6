// Stand-in for Cocos2D-XNA's CCActionInterval (written from the game's calls): an action that runs over its duration.
using System;

namespace Cocos2D
{
	public class CCActionInterval : CCFiniteTimeAction
	{
		protected float m_elapsed;
		protected bool m_bFirstTick = true;

		public CCActionInterval() { }
		public CCActionInterval(float duration) => InitWithDuration(duration);
		protected CCActionInterval(CCActionInterval action) : base(action) => InitWithDuration(action.m_fDuration);
		public float Elapsed => m_elapsed;
		public override bool IsDone => m_elapsed >= m_fDuration;

		protected bool InitWithDuration(float duration)
		{
			m_fDuration = duration;
			m_elapsed = 0;
			m_bFirstTick = true;
			return true;
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			m_elapsed = 0;
			m_bFirstTick = true;
		}

		// The first step starts the clock; each later one adds dt. Update gets the elapsed share of the duration (0..1).
		public override void Step(float dt)
		{
			if (m_bFirstTick)
			{
				m_bFirstTick = false;
				m_elapsed = 0;
			}
			else
			{
				m_elapsed += dt;
			}
			Update(m_fDuration > 0 ? Math.Clamp(m_elapsed / m_fDuration, 0f, 1f) : 1f);
		}

		public override object Copy(ICCCopyable zone)
		{
			if (zone is CCActionInterval action)
			{
				action.InitWithDuration(m_fDuration);
			}
			return base.Copy(zone);
		}
	}
}
