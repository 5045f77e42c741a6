// Stand-in for Cocos2D-XNA's CCMenu: a layer of menu items; a touch that begins and ends on an enabled, visible item activates it.
namespace Cocos2D
{
	public class CCMenu : CCLayer
	{
		private CCMenuItem MySelectedItem;

		public CCMenu(params CCMenuItem[] items)
		{
			Enabled = true;
			TouchEnabled = true;
			CCSize winSize = CCDirector.SharedDirector.WinSize;
			Position = new CCPoint(winSize.Width / 2, winSize.Height / 2);
			if (items != null)
			{
				foreach (CCMenuItem item in items)
				{
					if (item != null)
					{
						AddChild(item);
					}
				}
			}
		}

		public bool Enabled { get; set; }

		public void AlignItemsVerticallyWithPadding(float padding)
		{
			float height = -padding;
			foreach (CCNode child in Children)
			{
				height += child.ContentSize.Height * child.ScaleY + padding;
			}
			float y = height / 2;
			foreach (CCNode child in Children)
			{
				float childHeight = child.ContentSize.Height * child.ScaleY;
				child.Position = new CCPoint(0, y - childHeight / 2);
				y -= childHeight + padding;
			}
		}

		public override bool TouchBegan(CCTouch touch)
		{
			if (!Enabled || MySelectedItem != null || !IsVisibleOnStage)
			{
				return false;
			}
			MySelectedItem = ItemForTouch(touch);
			if (MySelectedItem == null)
			{
				return false;
			}
			MySelectedItem.Selected();
			return true;
		}

		public override void TouchMoved(CCTouch touch)
		{
			CCMenuItem item = ItemForTouch(touch);
			if (item != MySelectedItem)
			{
				if (MySelectedItem != null)
				{
					MySelectedItem.Unselected();
				}
				MySelectedItem = item;
				if (MySelectedItem != null)
				{
					MySelectedItem.Selected();
				}
			}
		}

		public override void TouchEnded(CCTouch touch)
		{
			CCMenuItem item = MySelectedItem;
			MySelectedItem = null;
			if (item != null)
			{
				item.Unselected();
				if (item == ItemForTouch(touch))
				{
					item.Activate();
				}
			}
		}

		private CCMenuItem ItemForTouch(CCTouch touch)
		{
			for (int i = Children.Count - 1; i >= 0; i--)
			{
				CCMenuItem item = Children[i] as CCMenuItem;
				if (item != null && item.Visible && item.Enabled && item.IsRunning)
				{
					CCPoint local = item.ConvertToNodeSpace(touch.Location);
					if (new CCRect(0, 0, item.ContentSize.Width, item.ContentSize.Height).ContainsPoint(local))
					{
						return item;
					}
				}
			}
			return null;
		}
	}
}
