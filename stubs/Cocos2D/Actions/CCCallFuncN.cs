// Stand-in for Cocos2D-XNA's CCCallFuncN (written from the game's calls): calls back with the target node.
using System;

namespace Cocos2D
{
	public class CCCallFuncN : CCActionInstant
	{
		private readonly Action<CCNode> MySelector;

		public CCCallFuncN(Action<CCNode> selector) => MySelector = selector;
		public override void Update(float time) => MySelector?.Invoke(m_pTarget);
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCCallFuncN(MySelector);
	}
}
