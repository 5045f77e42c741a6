// Stand-in for Cocos2D-XNA's CCCallFuncND (written from the game's calls): calls back with the target node and data.
using System;

namespace Cocos2D
{
	public class CCCallFuncND : CCActionInstant
	{
		private readonly Action<CCNode, object> MySelector;
		private readonly object MyData;

		public CCCallFuncND(Action<CCNode, object> selector, object data)
		{
			MySelector = selector;
			MyData = data;
		}

		public override void Update(float time) => MySelector?.Invoke(m_pTarget, MyData);
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCCallFuncND(MySelector, MyData);
	}
}
