/*
 * A sine ease-out wrapper that remaps progress before passing it to the wrapped action; reversing
 * it gives the ease-in counterpart.
 */
using System;
using Cocos2D;

namespace SyteVik
{
	public class CNEaseSineOut : CCActionEase
	{
		public CNEaseSineOut(CCActionInterval pAction) : base(pAction)
		{

		}

		public CNEaseSineOut(CCEaseSineOut easeSineOut) : base(easeSineOut)
		{

		}

		public override void Update(float time)
		{
            // sin(t·π/2) is 0 at t=0, about 0.71 at t=0.5 and 1 at t=1, so progress starts fast
            // and then slows.
            m_pInner.Update((float)Math.Sin(time * Math.PI / 2));
		}

		public override CCFiniteTimeAction Reverse()
		{
			return new CNEaseSineIn((CCActionInterval)m_pInner.Reverse());
		}

		public override object Copy(ICCCopyable pZone)
		{
			return new CNEaseSineOut((CCActionInterval)m_pInner.Copy(null));
		}
	}
}
