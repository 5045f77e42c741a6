// Stand-in for Cocos2D-XNA's CCEaseSineInOut (written from the game's calls): eases its inner action in and out along a sine curve.
using System;

namespace Cocos2D
{
	public class CCEaseSineInOut : CCActionEase
	{
		public CCEaseSineInOut(CCActionInterval action) : base(action) { }
		public override void Update(float time) => m_pInner.Update(-0.5f * ((float)Math.Cos(Math.PI * time) - 1));
		public override CCFiniteTimeAction Reverse() => new CCEaseSineInOut((CCActionInterval)m_pInner.Reverse());
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCEaseSineInOut((CCActionInterval)m_pInner.Copy());
	}
}
