// Stand-in for Cocos2D-XNA's CCMenuItemSprite: a menu item showing a normal, selected or disabled image.
using System;

namespace Cocos2D
{
	public class CCMenuItemSprite : CCMenuItem
	{
		private CCNode MyNormalImage;
		private CCNode MySelectedImage;
		private CCNode MyDisabledImage;

		public CCMenuItemSprite(CCNode normalSprite, CCNode selectedSprite, Action<CCMenuItem> target) : this(normalSprite, selectedSprite, null, target) { }

		public CCMenuItemSprite(CCNode normalSprite, CCNode selectedSprite, CCNode disabledSprite, Action<CCMenuItem> target) : base(target)
		{
			NormalImage = normalSprite;
			SelectedImage = selectedSprite;
			DisabledImage = disabledSprite;
		}

		public CCNode NormalImage { get { return MyNormalImage; } set { MyNormalImage = ReplaceImage(MyNormalImage, value); UpdateImages(); } }
		public CCNode SelectedImage { get { return MySelectedImage; } set { MySelectedImage = ReplaceImage(MySelectedImage, value); UpdateImages(); } }
		public CCNode DisabledImage { get { return MyDisabledImage; } set { MyDisabledImage = ReplaceImage(MyDisabledImage, value); UpdateImages(); } }
		public override CCSize ContentSize { get { return MyNormalImage != null ? MyNormalImage.ContentSize : base.ContentSize; } set { base.ContentSize = value; } }

		public override bool Enabled
		{
			get { return base.Enabled; }
			set
			{
				base.Enabled = value;
				UpdateImages();
			}
		}

		public override void Selected()
		{
			base.Selected();
			UpdateImages();
		}

		public override void Unselected()
		{
			base.Unselected();
			UpdateImages();
		}

		private CCNode ReplaceImage(CCNode oldImage, CCNode newImage)
		{
			if (oldImage == newImage)
			{
				return newImage;
			}
			if (oldImage != null)
			{
				RemoveChild(oldImage, true);
			}
			if (newImage != null)
			{
				newImage.AnchorPoint = CCPoint.Zero;
				AddChild(newImage);
			}
			return newImage;
		}

		private void UpdateImages()
		{
			CCNode shown = MyNormalImage;
			if (!Enabled && MyDisabledImage != null)
			{
				shown = MyDisabledImage;
			}
			else if (Enabled && IsSelected && MySelectedImage != null)
			{
				shown = MySelectedImage;
			}
			foreach (CCNode image in new[] { MyNormalImage, MySelectedImage, MyDisabledImage })
			{
				if (image != null)
				{
					image.Visible = image == shown;
				}
			}
		}
	}
}
