// Stand-in for Cocos2D-XNA's CCEaseExponentialInOut (written from the game's calls): eases its inner action in and out exponentially.
using System;

namespace Cocos2D
{
	public class CCEaseExponentialInOut : CCActionEase
	{
		public CCEaseExponentialInOut(CCActionInterval action) : base(action) { }
		public override void Update(float time) => m_pInner.Update(time <= 0 || time >= 1 ? time : time < 0.5f ? 0.5f * (float)Math.Pow(2, 10 * (time * 2 - 1)) : 0.5f * (2 - (float)Math.Pow(2, -10 * (time * 2 - 1))));
		public override CCFiniteTimeAction Reverse() => new CCEaseExponentialInOut((CCActionInterval)m_pInner.Reverse());
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCEaseExponentialInOut((CCActionInterval)m_pInner.Copy());
	}
}
