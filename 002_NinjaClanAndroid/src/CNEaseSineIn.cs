/*
 * A sine ease-in wrapper that remaps progress before passing it to the wrapped action; reversing
 * it gives the matching ease-out.
 */
using System;
using Cocos2D;

namespace SyteVik
{
	public class CNEaseSineIn : CCActionEase
	{
		public CNEaseSineIn(CCActionInterval pAction) : base(pAction)
		{

		}

		public CNEaseSineIn(CCEaseSineIn easesineIn) : base(easesineIn)
		{

		}

		public override void Update(float time)
		{
            // 1 − cos(t·π/2) is 0 at t=0, about 0.29 at t=0.5 and 1 at t=1, so progress starts
            // slowly.
            m_pInner.Update(-1f * (float)Math.Cos(time * Math.PI / 2) + 1);
		}

		public override CCFiniteTimeAction Reverse()
		{
			return new CNEaseSineOut((CCActionInterval)m_pInner.Reverse());
		}

		public override object Copy(ICCCopyable pZone)
		{
			return new CNEaseSineIn((CCActionInterval)m_pInner.Copy(null));
		}
	}
}
