// Stand-in for Cocos2D-XNA's CCCallFunc (written from the game's calls): calls back when run.
using System;

namespace Cocos2D
{
	public class CCCallFunc : CCActionInstant
	{
		private readonly Action MySelector;

		public CCCallFunc(Action selector) => MySelector = selector;
		public override void Update(float time) => MySelector?.Invoke();
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCCallFunc(MySelector);
	}
}
