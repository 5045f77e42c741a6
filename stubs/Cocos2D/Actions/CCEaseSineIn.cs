// Stand-in for Cocos2D-XNA's CCEaseSineIn (written from the game's calls): eases its inner action in along a sine curve.
using System;

namespace Cocos2D
{
	public class CCEaseSineIn : CCActionEase
	{
		public CCEaseSineIn(CCActionInterval action) : base(action) { }
		public override void Update(float time) => m_pInner.Update(1 - (float)Math.Cos(time * Math.PI / 2));
		public override CCFiniteTimeAction Reverse() => new CCEaseSineOut((CCActionInterval)m_pInner.Reverse());
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCEaseSineIn((CCActionInterval)m_pInner.Copy());
	}
}
