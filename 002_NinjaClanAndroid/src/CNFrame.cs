/*
 * Throttles a wrapped action so that it receives progress only at multiples of frameInterval, plus
 * a final update at time 1, which gives a stepped look.
 */
using System;
using Cocos2D;

namespace SyteVik
{
	class CNFrame : CCActionEase
	{
		protected int MyFrameCounter;
		protected float MyFrameInterval;

		public CNFrame(CCActionInterval pAction, float frameInterval) : base(pAction)
		{
			MyFrameInterval = frameInterval;
		}

		public override void Update(float time)
		{
			// With a frameInterval of 0.25, updates pass once time reaches 0, 0.25, 0.5 and so on.
			// The counter restarts with each StartWithTarget.
			if(time >= MyFrameCounter * MyFrameInterval || time >= 1f)
			{
				++MyFrameCounter;
				m_pInner.Update(time);
			}
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);

			MyFrameCounter = 0;
		}

		public override CCFiniteTimeAction Reverse()
		{
			return new CNFrame((CCActionInterval)m_pInner.Reverse(), MyFrameInterval);
		}

		public override object Copy(ICCCopyable pZone)
		{
			return new CNFrame((CCActionInterval)m_pInner.Copy(), MyFrameInterval);
		}
	}
}
