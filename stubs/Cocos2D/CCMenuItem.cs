// Stand-in for Cocos2D-XNA's CCMenuItem: a touchable item of a CCMenu that calls its target when activated.
using System;

namespace Cocos2D
{
	public class CCMenuItem : CCNodeRGBA
	{
		private readonly Action<CCMenuItem> MyTarget;
		private bool MyEnabled = true;

		public CCMenuItem() : this(null) { }

		public CCMenuItem(Action<CCMenuItem> target)
		{
			MyTarget = target;
			AnchorPoint = new CCPoint(0.5f, 0.5f);
		}

		public bool IsSelected { get; private set; }
		public virtual bool Enabled { get { return MyEnabled; } set { MyEnabled = value; } }

		public virtual void Selected() { IsSelected = true; }

		public virtual void Unselected() { IsSelected = false; }

		// Calls the target with this item, if the item is enabled.
		public virtual void Activate()
		{
			if (MyEnabled && MyTarget != null)
			{
				MyTarget(this);
			}
		}
	}
}
