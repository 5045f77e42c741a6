// Stand-in for Cocos2D-XNA's CCMenuItemLabel: a menu item showing a label.
using System;

namespace Cocos2D
{
	public class CCMenuItemLabel : CCMenuItem
	{
		private CCNode MyLabel;

		public CCMenuItemLabel(CCNode label, Action<CCMenuItem> target) : base(target) { Label = label; }

		public CCNode Label
		{
			get { return MyLabel; }
			set
			{
				if (MyLabel != null)
				{
					RemoveChild(MyLabel, true);
				}
				MyLabel = value;
				if (value != null)
				{
					value.AnchorPoint = CCPoint.Zero;
					AddChild(value);
				}
			}
		}

		public override CCSize ContentSize { get { return MyLabel != null ? MyLabel.ContentSize : base.ContentSize; } set { base.ContentSize = value; } }
	}
}
