/*
 * Menu button for mobile layouts: a sprite item with a bitmap-font caption rotated 45 degrees off
 * one of its corners and, when a sprite frame name is given, a small button icon at its top or
 * bottom edge. The icon is visible only while CNMenuManager.InputType is GamePad; UpdateLabel
 * re-checks this when the caption changes.
 */
using System;
using System.Linq;

using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
    public class CNMobileMenuItem : CCMenuItemSprite
    {
        private CCLabelBMFont MyLabel;
        private CCSprite MyButton;

        public string Caption { get { return MyLabel.Text; } }

        /// <summary>
        /// Non-null sprites must be CCSprite for the casts below. caption must be non-null because
        /// of Contains. normalSprite is read for caption placement in every listed direction.
        /// </summary>
        public CNMobileMenuItem(CCNode normalSprite, CCNode selectedSprite, string caption, 
            ItemDirections captionDirection, string font, Action<CCMenuItem> selector, string buttonFrame = "")
            : base(normalSprite, selectedSprite, selector)
        {
            if (normalSprite != null)
            {
                ((CCSprite)normalSprite).IsAntialiased = false;
            }
            if (selectedSprite != null)
            {
                ((CCSprite)selectedSprite).IsAntialiased = false;
            }

            MyLabel = new CCLabelBMFont(caption, font);
            // Multi-line captions are centred line by line.
            if (caption.Contains("\n"))
            {
                MyLabel.HorizontalAlignment = CCTextAlignment.Center;
            }
            MyLabel.Scale = 0.75f;
            AddChild(MyLabel);

            // Down cases hang the label by its top centre, up cases stand it on its bottom centre,
            // 2 px outside a point at a quarter or three quarters of the scaled sprite. Example: a
            // 64x64 sprite at scale 1 with DownRight puts the label at (2 + 48, -2 + 16) = (50,
            // 14), rotated -45.
            switch (captionDirection)
            {
                case ItemDirections.DownRight:
                    MyLabel.AnchorPoint = new CCPoint(0.5f, 1.0f);
                    MyLabel.Rotation = -45;
                    MyLabel.Position = new CCPoint(2 + normalSprite.ContentSize.Width * 3 / 4 * normalSprite.Scale, -2 + normalSprite.ContentSize.Height / 4 * normalSprite.Scale);
                    break;
                case ItemDirections.DownLeft:
                    MyLabel.AnchorPoint = new CCPoint(0.5f, 1.0f);
                    MyLabel.Rotation = 45;
                    MyLabel.Position = new CCPoint(-2 + normalSprite.ContentSize.Width / 4 * normalSprite.Scale, -2 + normalSprite.ContentSize.Height / 4 * normalSprite.Scale);
                    break;
                case ItemDirections.UpRight:
                    MyLabel.AnchorPoint = new CCPoint(0.5f, 0.0f);
                    MyLabel.Rotation = 45;
                    MyLabel.Position = new CCPoint(2 + normalSprite.ContentSize.Width * 3 / 4 * normalSprite.Scale, 2 + normalSprite.ContentSize.Height * 3 / 4 * normalSprite.Scale);
                    break;
                case ItemDirections.UpLeft:
                    MyLabel.AnchorPoint = new CCPoint(0.5f, 0.0f);
                    MyLabel.Rotation = -45;
                    MyLabel.Position = new CCPoint(-2 + normalSprite.ContentSize.Width / 4 * normalSprite.Scale, 2 + normalSprite.ContentSize.Height * 3 / 4 * normalSprite.Scale);
                    break;
            }

            // The empty default means no icon; a given name must be present in the shared sprite
            // frame cache.
            if (buttonFrame != string.Empty)
            {
                MyButton = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(buttonFrame));
                MyButton.Scale = 0.75f;
                AddChild(MyButton);
                switch (captionDirection)
                {
                    case ItemDirections.DownRight:
                    case ItemDirections.DownLeft:
                        MyButton.AnchorPoint = new CCPoint(0.5f, 0.0f);
                        // The icon is centred horizontally on the item's content size:
                        // bottom-anchored 4 px above the bottom edge for Down captions,
                        // top-anchored 4 px below the top edge for Up captions.
                        MyButton.Position = new CCPoint(ContentSize.Width / 2, 4);
                        break;
                    case ItemDirections.UpRight:
                    case ItemDirections.UpLeft:
                        MyButton.AnchorPoint = new CCPoint(0.5f, 1.0f);
                        MyButton.Position = new CCPoint(ContentSize.Width / 2, ContentSize.Height - 4);
                        break;
                }
                MyButton.Visible = (CNMenuManager.InputType == MenuInputTypes.GamePad);
            }
        }

        public void UpdateLabel(string caption, string font)
        {
            // Empties the text before switching FntFile so the font change has no old text to lay
            // out, then sets the new caption.
            MyLabel.SetString(string.Empty, false);
            MyLabel.FntFile = font;
            MyLabel.SetString(caption, true);

            // MyButton stays null when no buttonFrame was given.
            if (MyButton != null)
            {
                MyButton.Visible = (CNMenuManager.InputType == MenuInputTypes.GamePad);
            }
        }
    }
}
