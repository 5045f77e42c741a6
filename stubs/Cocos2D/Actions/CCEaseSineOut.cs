// Stand-in for Cocos2D-XNA's CCEaseSineOut (written from the game's calls): eases its inner action out along a sine curve.
using System;

namespace Cocos2D
{
	public class CCEaseSineOut : CCActionEase
	{
		public CCEaseSineOut(CCActionInterval action) : base(action) { }
		public override void Update(float time) => m_pInner.Update((float)Math.Sin(time * Math.PI / 2));
		public override CCFiniteTimeAction Reverse() => new CCEaseSineIn((CCActionInterval)m_pInner.Reverse());
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCEaseSineOut((CCActionInterval)m_pInner.Copy());
	}
}
