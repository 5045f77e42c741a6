/*
 * Builds and runs a player's in-level shop. InitShopUI reads an encrypted XML layout once and
 * builds a tree of ShopMenu layers inside a hidden background sprite, plus a separate store layer
 * on mobile. EnterToShop walks the player into a CNShopSprite, hides it, and then calls
 * ShowShopUI. ShowShopUI either fades to the mobile store or slides the menu in, which then turns
 * on input through SwitchShopInteraction. HideShopUI reverses this, and
 * SwitchShopInteraction(false) calls ExitFromShop to walk the player back out; ForcedExitFromShop
 * skips every animation. MyShop, MyShopActive, MyShopCurrentMenu, MyShopSelectionIndex and
 * MyBeforeShopTint are shared across these steps.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cocos2D;
using Microsoft.Xna.Framework.Input;
using ExitGames.Client.Photon;

namespace SyteVik
{
    public partial class CNPlayerSprite : CNItemSpriteBase
    {
        /// <summary>
        /// Builds the whole shop UI once, hidden, under LevelLayer.UILayer. Layout is computed from
        /// sprite-frame sizes, so changing any shop_* frame changes where every later element sits.
        /// </summary>
        private void InitShopUI()
        {
            // The color string becomes part of the item background frame names, such as
            // "shop_icon_backbig_" + color + ".png". A player type not listed here leaves
            // MyShopColor at its earlier value.
            switch (Player)
            {
                case PlayerTypes.Ninja:
                    MyShopColor = "purple";
                    break;

                case PlayerTypes.Reina:
                    MyShopColor = "blue";
                    break;

                case PlayerTypes.Daiki:
                    MyShopColor = "red";
                    break;

                case PlayerTypes.Tarou:
                    MyShopColor = "green";
                    break;
            }

            // aScrollPosition is the Y cursor where the next item's top edge goes inside the
            // current menu. aPreviousPosition is the Y where the first item of every menu starts.
            var aScrollPosition = 0f;
            var aPreviousPosition = 0f;
            CCTextureCache.SharedTextureCache.AddImage("InGameNameYellowFont.png");
            CCTextureCache.SharedTextureCache.AddImage("InGameNameRedFont.png");
            // Anchored at its top-left corner, so its Position is the menu's top edge. ShowShopUI
            // and HideShopUI rely on this when they slide it.
            MyShopBackgroundSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_menu_background.png"));
            MyShopBackgroundSprite.AnchorPoint = new CCPoint(0f, 1f);
            MyShopBackgroundSprite.Opacity = 192;
            MyShopBackgroundSprite.Visible = false;
            LevelLayer.UILayer.AddChild(MyShopBackgroundSprite);
            MyShopBackExitButton = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_button_disabled.png"));
            MyShopBackExitButton.AnchorPoint = new CCPoint(0.5f, 0f);
            MyShopBackExitButton.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width / 2f, (MyShopBackgroundSprite.ContentSize.Width - MyShopBackExitButton.ContentSize.Width) / 4f);
            MyShopBackExitButtonLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.Exit].Replace("ı", "i").ToUpperInvariant(), "InGameNameFont" + Translation.FileExtension);
            MyShopBackExitButtonLabel.Scale = 0.75f;
            MyShopBackExitButtonLabel.AnchorPoint = new CCPoint(0.5f, 0.5f);
            // Languages ordered after SpanishLatinAmerica use the translated font, so the label is
            // raised by half of General.FontYDiff.
            MyShopBackExitButtonLabel.Position = new CCPoint(MyShopBackExitButton.ContentSize.Width / 2f, MyShopBackExitButton.ContentSize.Height / 2f + ((int)Settings.Language > (int)Languages.SpanishLatinAmerica ? General.FontYDiff / 2f : 0f));
            MyShopBackExitButton.AddChild(MyShopBackExitButtonLabel);
            MyShopBackgroundSprite.AddChild(MyShopBackExitButton);
            var aSeparatorSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_separator.png"));
            aSeparatorSprite.AnchorPoint = new CCPoint(0.5f, 0f);
            // The exit button's Y acts as a bottom margin. The separator sits that margin above
            // the button's top edge, at twice the margin plus the button height.
            aSeparatorSprite.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width / 2f, 2f * MyShopBackExitButton.PositionY + MyShopBackExitButton.ContentSize.Height);
            MyShopBackgroundSprite.AddChild(aSeparatorSprite);
            MyShopPowerCountLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", "0"), "InGameNameFont" + Translation.FileExtension);
            MyShopPowerCountLabel.Scale = 0.75f;
            MyShopPowerCountLabel.AnchorPoint = new CCPoint(0.5f, 1);
            // The count label hangs from the top, inset by the same margin the exit button uses at
            // the bottom. The "#" placeholder shows 0 until ShowShopUI fills in the real count.
            MyShopPowerCountLabel.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width / 2f, MyShopBackgroundSprite.ContentSize.Height - MyShopBackExitButton.PositionY);
            MyShopBackgroundSprite.AddChild(MyShopPowerCountLabel);
            var aCountSeparatorSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_separator.png"));
            aCountSeparatorSprite.AnchorPoint = new CCPoint(0.5f, 0f);
            aCountSeparatorSprite.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width / 2f, MyShopPowerCountLabel.PositionY - MyShopPowerCountLabel.ContentSize.Height - MyShopBackExitButton.PositionY);
            MyShopBackgroundSprite.AddChild(aCountSeparatorSprite);
            // Items of every menu, the root and each submenu, start one margin below this
            // separator.
            aPreviousPosition = aCountSeparatorSprite.PositionY - MyShopBackExitButton.PositionY;
            MyShopSelectionFrameSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_frame_backbig.png"));
            MyShopSelectionFrameSprite.AnchorPoint = new CCPoint(0.5f, 0.5f);
            MyShopSelectionFrameSprite.Visible = false;
            // The frame and arrow are given the highest z-orders, so they draw above the menu
            // layers added later with the default z-order.
            MyShopBackgroundSprite.AddChild(MyShopSelectionFrameSprite, int.MaxValue - 1);
            MyShopSelectionArrowSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_menu_arrow.png"));
            MyShopSelectionArrowSprite.AnchorPoint = new CCPoint(0.5f, 0.5f);
            MyShopSelectionArrowSprite.Visible = false;
            MyShopBackgroundSprite.AddChild(MyShopSelectionArrowSprite, int.MaxValue);
            // aMenuStack holds the menu that items are being added to, with the innermost nested
            // menu last. aScrollStack saves the parent's Y cursor while a submenu is being filled.
            var aMenuStack = new List<ShopMenu>();
            var aScrollStack = new List<float>();
            // The file text is XOR-decrypted with a key built by General.SortString from "Shop"
            // before it is parsed.
            var aReader = new NanoXMLDocument(General.XORDecrypt(General.ReadAllFileText(General.GetContentPath() + "Content/Levels/Shop.xml"), General.SortString("Shop")));

            while (aReader.Read())
            {
                switch (aReader.ReaderState)
                {
                    case NanoXMLReaderState.Element:
                        switch (aReader.ReaderNode.Name)
                        {
                            // The root element's menu becomes MyShopCurrentMenu, the menu shown
                            // first. Its items start at the top position.
                            case "Shop":
                                MyShopCurrentMenu = new ShopMenu();
                                MyShopBackgroundSprite.AddChild(MyShopCurrentMenu.Layer);
                                aMenuStack.Add(MyShopCurrentMenu);
                                aScrollPosition = aPreviousPosition;
                                break;

                            // A BigMenu is one item in the current menu and also opens a hidden
                            // submenu. Elements nested inside it are added to that submenu until
                            // its end tag.
                            case "BigMenu":
                                var aMenuItem = new ShopMenuItem();
                                aMenuItem.ItemType = ShopItemTypes.BigMenu;
                                aMenuItem.OwnerMenu = aMenuStack[aMenuStack.Count - 1];
                                aMenuItem.SelectionFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_frame_backbig.png");
                                aMenuItem.MenuItem = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_icon_backbig_" + MyShopColor + ".png"));
                                aMenuItem.MenuItem.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                aMenuItem.MenuItem.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width / 2f, aScrollPosition - aMenuItem.SelectionFrame.Rect.Size.Height / 2f);
                                aMenuStack[aMenuStack.Count - 1].Layer.AddChild(aMenuItem.MenuItem);
                                var aBigSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(aReader.ReaderNode.GetAttribute("Icon").Value));
                                aBigSprite.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                aBigSprite.Position = new CCPoint(aMenuItem.MenuItem.ContentSize.Width / 2f, aMenuItem.MenuItem.ContentSize.Height / 2f);
                                aMenuItem.MenuItem.AddChild(aBigSprite);
                                aMenuStack[aMenuStack.Count - 1].Items.Add(aMenuItem);
                                var aSubMenu = new ShopMenu();
                                aSubMenu.Layer.Visible = false;
                                aMenuItem.SubMenu = aSubMenu;
                                aSubMenu.ParentMenu = aMenuStack[aMenuStack.Count - 1];
                                aMenuStack.Add(aSubMenu);
                                MyShopBackgroundSprite.AddChild(aSubMenu.Layer);
                                // Example: with a top position of 300 and a frame height of 60,
                                // this item is centered at 270. The parent cursor saved here is
                                // 240, and the submenu's children restart at 300.
                                aScrollPosition -= aMenuItem.SelectionFrame.Rect.Size.Height;
                                aScrollStack.Add(aScrollPosition);
                                aScrollPosition = aPreviousPosition;
                                break;

                            case "ThrowItem":
                            case "MagicItem":
                            case "LifeItem":
                                var aSmallItem = new ShopMenuItem();
                                switch (aReader.ReaderNode.Name)
                                {
                                    case "ThrowItem":
                                        aSmallItem.ItemType = ShopItemTypes.ThrowItem;
                                        break;

                                    case "MagicItem":
                                        aSmallItem.ItemType = ShopItemTypes.MagicItem;
                                        break;

                                    case "LifeItem":
                                        aSmallItem.ItemType = ShopItemTypes.LifeItem;
                                        break;
                                }

                                aSmallItem.OwnerMenu = aMenuStack[aMenuStack.Count - 1];
                                aSmallItem.SelectionFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_frame_backsmall.png");
                                // The cursor is raised 4 before placing and lowered by the full
                                // frame height after. Consecutive small items are therefore spaced
                                // 4 less than the frame height, for example 36 apart for a 40-high
                                // frame.
                                aScrollPosition += 4f;
                                aSmallItem.MenuItem = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_icon_backsmall_" + MyShopColor + ".png"));
                                aSmallItem.MenuItem.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                aSmallItem.MenuItem.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width / 2f, aScrollPosition - aSmallItem.SelectionFrame.Rect.Size.Height / 2f);
                                aMenuStack[aMenuStack.Count - 1].Layer.AddChild(aSmallItem.MenuItem);
                                var aSmallSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(aReader.ReaderNode.GetAttribute("Icon").Value));
                                aSmallSprite.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                // The icon, the "X" and the count are laid out at one quarter, one
                                // half and three quarters of the item's width.
                                aSmallSprite.Position = new CCPoint(aSmallItem.MenuItem.ContentSize.Width / 4f, aSmallItem.MenuItem.ContentSize.Height / 2f);
                                aSmallItem.MenuItem.AddChild(aSmallSprite);
                                var aProgressXSprite = new CCLabelBMFont("X", "InGameNameFont.fnt");
                                aProgressXSprite.IsAntialiased = false;
                                aProgressXSprite.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                aProgressXSprite.Position = new CCPoint(aSmallItem.MenuItem.ContentSize.Width / 2f, aSmallItem.MenuItem.ContentSize.Height / 2f);
                                aSmallItem.MenuItem.AddChild(aProgressXSprite);
                                var aProgressLabel = new CCLabelBMFont("0", "InGameNameFont.fnt");
                                aProgressLabel.IsAntialiased = false;
                                aProgressLabel.Scale = 1.5f;
                                // The count label's Tag holds the numeric ShopItemTypes value of
                                // its item.
                                aProgressLabel.Tag = (int)aSmallItem.ItemType;
                                aProgressLabel.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                aProgressLabel.Position = new CCPoint(aSmallItem.MenuItem.ContentSize.Width * 3f / 4f, aSmallItem.MenuItem.ContentSize.Height / 2f);
                                aSmallItem.MenuItem.AddChild(aProgressLabel);
                                // The label starts from the player's current count for that item
                                // type.
                                switch (aSmallItem.ItemType)
                                {
                                    case ShopItemTypes.ThrowItem:
                                        aProgressLabel.Text = MyThrowItemCount.ToString();
                                        break;

                                    case ShopItemTypes.MagicItem:
                                        aProgressLabel.Text = MySpecialAttackLevel.ToString();
                                        break;

                                    case ShopItemTypes.LifeItem:
                                        aProgressLabel.Text = MyLifeCount.ToString();
                                        break;
                                }

                                aMenuStack[aMenuStack.Count - 1].Items.Add(aSmallItem);
                                aScrollPosition -= aSmallItem.SelectionFrame.Rect.Size.Height;
                                break;

                            case "ProgressItem":
                                var aProgressItem = new ShopMenuItem();
                                aProgressItem.ItemType = ShopItemTypes.ProgressItem;
                                aProgressItem.OwnerMenu = aMenuStack[aMenuStack.Count - 1];
                                aProgressItem.SelectionFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_frame_progressbar.png");
                                // A transparent layer the size of the progress-bar frame holds the
                                // label and the bar segments.
                                aProgressItem.MenuItem = new CCLayerColor(new CCColor4B(0, 0, 0, 0), aProgressItem.SelectionFrame.Rect.Size.Width, aProgressItem.SelectionFrame.Rect.Size.Height);
                                aProgressItem.MenuItem.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                aProgressItem.MenuItem.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width / 2f, aScrollPosition - aProgressItem.SelectionFrame.Rect.Size.Height / 2f);
                                // The Name attribute must match a PlayerAbilities member, because
                                // Enum.Parse throws on an unknown name. The parsed value is stored
                                // in the item's Tag.
                                aProgressItem.MenuItem.Tag = (int)Enum.Parse(typeof(PlayerAbilities), aReader.ReaderNode.GetAttribute("Name").Value);
                                aMenuStack[aMenuStack.Count - 1].Layer.AddChild(aProgressItem.MenuItem);
                                var aProgressBackgroundSprite = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_bar_gray.png");
                                // (W - 10w)/2 is the margin that centers ten segments across the
                                // background, and subtracting W/2 shifts it by half the background
                                // width. Example: W=200 and w=12 give (200-120)/2 - 100 = -60.
                                var aProgressXPosition = (MyShopBackgroundSprite.ContentSize.Width - 10f * aProgressBackgroundSprite.Rect.Size.Width) / 2f - MyShopBackgroundSprite.ContentSize.Width / 2f;
                                // The same Name attribute must also parse as a SentenceDefinitions
                                // member, which selects the translated caption. The font depends
                                // on the language, as it does for the exit label.
                                var aLetterLabel = new CCLabelBMFont(Translation.Sentences[(SentenceDefinitions)Enum.Parse(typeof(SentenceDefinitions), aReader.ReaderNode.GetAttribute("Name").Value)], (Settings.Language > Languages.SpanishLatinAmerica) ? "InGameNameFont" + Translation.FileExtension : "KeysFont.fnt");
                                aLetterLabel.IsAntialiased = false;
                                aLetterLabel.Scale = 0.5f;
                                aLetterLabel.AnchorPoint = new CCPoint(0f, 0f);
                                aLetterLabel.Position = new CCPoint(aProgressXPosition, (Settings.Language > Languages.SpanishLatinAmerica) ? 6f : 2f);
                                aProgressItem.MenuItem.AddChild(aLetterLabel);

                                // Ten gray segments are placed left to right, with Tags 1 to 10 in
                                // that order.
                                for (int aProgressCount = 1; aProgressCount <= 10; aProgressCount++)
                                {
                                    var aBackgroundSprite = new CCSprite(aProgressBackgroundSprite);
                                    aBackgroundSprite.AnchorPoint = new CCPoint(0f, 1f);
                                    aBackgroundSprite.Position = new CCPoint(aProgressXPosition, 2);
                                    aBackgroundSprite.Tag = aProgressCount;
                                    aProgressItem.MenuItem.AddChild(aBackgroundSprite);
                                    aProgressXPosition += aProgressBackgroundSprite.Rect.Size.Width;
                                }

                                aMenuStack[aMenuStack.Count - 1].Items.Add(aProgressItem);
                                aScrollPosition -= aProgressItem.SelectionFrame.Rect.Size.Height;
                                break;
                        }

                        break;

                    // Closing a BigMenu restores the parent's saved Y cursor and pops the submenu,
                    // so later siblings continue below the BigMenu item. Closing Shop pops the
                    // root menu.
                    case NanoXMLReaderState.EndElement:
                        switch (aReader.ReaderNode.Name)
                        {
                            case "BigMenu":
                                aScrollPosition = aScrollStack[aScrollStack.Count - 1];
                                aScrollStack.RemoveAt(aScrollStack.Count - 1);
                                aMenuStack.RemoveAt(aMenuStack.Count - 1);
                                break;

                            case "Shop":
                                aMenuStack.RemoveAt(aMenuStack.Count - 1);
                                break;
                        }

                        break;
                }
            }


            // On mobile the store is a separate layer, added hidden beside LevelLayer under its
            // parent.
            if (General.IsMobileGame)
            {
                MyMobileShop = new CNMobileStoreLayer(this);
                MyMobileShop.Visible = false;
                LevelLayer.Parent.AddChild(MyMobileShop);
            }
        }

        /// <summary>
        /// Walks the player into the shop while tinting it to black. When the walk ends the player
        /// hides and ShowShopUI runs.
        /// </summary>
        public void EnterToShop(CNShopSprite shop)
        {
            MyShop = shop;
            StopAllActions();
            ResetPlayerAction();
            CurrentPlayerAction = PlayerActions.Fall;
            // The offset runs from the player to the shop center. Its direction picks the walk
            // animation.
            var aMoveTo = shop.Position - RealPosition;
            Direction = GetDirectionFromRatio(aMoveTo, false);
            // Saves the current tint so ExitFromShop can fade back to it and ForcedExitFromShop
            // can restore it.
            MyBeforeShopTint = Color;
            var aRunAction = (CCSpeed)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Walk];
            aRunAction.Speed = 0.75f;
            // Duration is distance / MoveSpeed / 0.75, so it matches the slowed walk. Example: 60
            // units at a MoveSpeed of 100 take 0.8 s.
            var aMove = new CNEaseSineOut(new CNMoveBy(aMoveTo.Length / MoveSpeed / aRunAction.Speed, aMoveTo, LevelLayer, true));
            var aVisible = new CCHide();
            var aShop = new CCCallFunc(ShowShopUI);
            var aSequenceAction = new CCSequence(aMove, aVisible, aShop);
            RunAction(aRunAction);
            RunAction(aSequenceAction);
            // The tint to black uses the move's duration, so the player is fully dark at the
            // moment it hides.
            var DarkAction = new CCTintTo(aMove.Duration, 0, 0, 0);
            RunAction(DarkAction);

            // Only a locally controlled player reports the shop's ItemId in online play.
            if (!Settings.IsLocalPlay())
            {
                switch (PlayerManager)
                {
                    case PlayerManagers.Player:
                        MyMPData.Add(ByteKeys.ItemId, shop.ItemId);
                        SendMultiPlayerData(NetworkMessages.MultiPlayerGetItemPlayer, true, false);
                        break;
                }
            }
        }

        /// <summary>
        /// Opens the shop for a locally controlled player only; any other manager just stops
        /// moving.
        /// </summary>
        public void ShowShopUI()
        {
            if (PlayerManager != PlayerManagers.Player)
            {
                MoveRatio = CCPoint.Zero;
                return;
            }

            StopAllActions();
            // Rounds the skill score up into whole purchases and keeps the remainder. Example: a
            // score of 2.3 gives 3 purchases and leaves -0.7.
            MySkillPurchaseCount = (int)Math.Ceiling(MySkillScore);

            // A negative count is clamped to 0 only outside mobile.
            if (MySkillPurchaseCount < 0 && !General.IsMobileGame)
            {
                MySkillPurchaseCount = 0;
            }

            MySkillScore -= MySkillPurchaseCount;
            // Extra power gems and offer-wall credits are added to the count after the score is
            // split, so they never change MySkillScore.
            MySkillPurchaseCount += Settings.ExtraPowerGems;
            MySkillPurchaseCount += Settings.OfferWallCredits;

            if (General.IsMobileGame)
            {
                // Removing and re-adding the store makes it the last child of the parent, which
                // places it above the rest of the scene.
                LevelLayer.Parent.RemoveChild(MyMobileShop, false);
                LevelLayer.Parent.AddChild(MyMobileShop);
                // A black layer fades in and out over 0.25 s each, then removes itself.
                var aFadeLayer = new CCLayerColor(new CCColor4B(0, 0, 0, 0));
                LevelLayer.Parent.AddChild(aFadeLayer);
                var aFadeInAction = new CCFadeTo(0.25f, 255);
                var aFadeOutAction = new CCFadeTo(0.25f, 0);
                var aRemoveAction = new CCRemoveSelf();
                aFadeLayer.RunAction(new CCSequence(aFadeInAction, aFadeOutAction, aRemoveAction));
                // The store is shown, and PrepareShopEntry is called, at the 0.25 s mark while the
                // screen is fully black.
                var aDelayAction = new CCDelayTime(aFadeInAction.Duration);
                var aShowAction = new CCShow();
                var aCallAction = new CCCallFunc(MyMobileShop.PrepareShopEntry);
                MyMobileShop.RunAction(new CCSequence(aDelayAction, aShowAction, aCallAction));
                var aFadeAction = new CCDelayTime(aFadeInAction.Duration);
                var aHideAction = new CCHide();
                // The gameplay layer is hidden at the same black moment.
                LevelLayer.GamePlayLayer.RunAction(new CCSequence(aFadeAction, aHideAction));
                var aStopAction = new CNFadeMusic(0.25f, false, 1f);
                MyMobileShop.RunAction(aStopAction);
            }
            else
            {
                // Replaces "#" in the translated sentence with the number of purchases available.
                MyShopPowerCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].Replace("ı", "i").ToUpperInvariant().Replace("#", MySkillPurchaseCount.ToString());
                // With its top-left anchor at y 0, the background starts entirely below the bottom
                // edge of the UI area.
                MyShopBackgroundSprite.Position = new CCPoint(UIBoundingBox.MinX, 0f);
                MyShopBackgroundSprite.Visible = true;
                // Simplifies to (MinY + H)/2, which centers the box vertically between 0 and MinY
                // before the 2-unit drop. Example: MinY=400 and H=300 give 350, then 348.
                var aMenuY = UIBoundingBox.MinY - (UIBoundingBox.MinY - MyShopBackgroundSprite.ContentSize.Height) / 2f;
                aMenuY -= 2f;
                var aSlideInAction = new CNEaseSineOut(new CCMoveTo(0.5f, new CCPoint(UIBoundingBox.MinX, aMenuY)));
                // Input is enabled only after the slide finishes.
                var aShopCallAction = new CCCallFuncND(SwitchShopInteraction, true);
                MyShopBackgroundSprite.RunAction(new CCSequence(aSlideInAction, aShopCallAction));
                MyShopSelectionArrowSprite.Visible = true;
                MyShopSelectionFrameSprite.Visible = true;
                // Selection starts on the first item of the current menu. A menu with no items
                // would make this index out of range in UpdateShopSelection.
                MyShopSelectionIndex = 0;
                UpdateShopSelection();
            }
        }

        /// <summary>
        /// Closes the shop UI. MyShopActive is cleared at once, so input stops during the closing
        /// animation.
        /// </summary>
        public void HideShopUI()
        {
            MyShopActive = false;

            if (General.IsMobileGame)
            {
                var aFadeLayer = new CCLayerColor(new CCColor4B(0, 0, 0, 0));
                LevelLayer.Parent.AddChild(aFadeLayer);
                var aFadeInAction = new CCFadeTo(0.25f, 255);
                var aFadeOutAction = new CCFadeTo(0.25f, 0);
                var aRemoveAction = new CCRemoveSelf();
                aFadeLayer.RunAction(new CCSequence(aFadeInAction, aFadeOutAction, aRemoveAction));
                var aDelayAction = new CCDelayTime(aFadeInAction.Duration);
                var aHideAction = new CCHide();
                // The mobile store is hidden, and the gameplay layer shown, at the fully black
                // 0.25 s mark. SwitchShopInteraction(false) then leads on to ExitFromShop.
                MyMobileShop.RunAction(new CCSequence(aDelayAction, aHideAction));
                var aFadeAction = new CCDelayTime(aFadeInAction.Duration);
                var aShowAction = new CCShow();
                var aCallAction = new CCCallFuncND(SwitchShopInteraction, false);
                LevelLayer.GamePlayLayer.RunAction(new CCSequence(aFadeAction, aShowAction, aCallAction));
                var aStopAction = new CNFadeMusic(0.5f, false, 1f);
                MyMobileShop.RunAction(aStopAction);
            }
            else
            {
                // Moves the top edge to the negative of its current Y, placing the box below the
                // screen. ForcedExitFromShop uses the same resting spot.
                var aSlideOutAction = new CNEaseSineIn(new CCMoveTo(0.5f, new CCPoint(UIBoundingBox.MinX, -MyShopBackgroundSprite.PositionY)));
                var aCallAction = new CCCallFuncND(SwitchShopInteraction, false);
                MyShopBackgroundSprite.RunAction(new CCSequence(aSlideOutAction, aCallAction));
            }
        }

        /// <summary>
        /// Moves the selection frame and arrow onto the entry at MyShopSelectionIndex. Index -1
        /// stands for the exit button, and any other value must be a valid index into
        /// MyShopCurrentMenu.Items.
        /// </summary>
        private void UpdateShopSelection()
        {
            if (MyShopSelectionIndex == -1)
            {
                MyShopSelectionFrameSprite.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("shop_frame_button.png");
                // The exit button is anchored at its bottom center, so half its height is added to
                // center the frame on it.
                MyShopSelectionFrameSprite.Position = MyShopBackExitButton.Position + new CCPoint(0f, MyShopBackExitButton.ContentSize.Height / 2f);
            }
            else
            {
                var aItem = MyShopCurrentMenu.Items[MyShopSelectionIndex];
                MyShopSelectionFrameSprite.DisplayFrame = aItem.SelectionFrame;
                MyShopSelectionFrameSprite.Position = aItem.MenuItem.Position;
            }

            // The arrow sits on the frame's left edge, centered vertically.
            MyShopSelectionArrowSprite.Position = new CCPoint(MyShopSelectionFrameSprite.PositionX - MyShopSelectionFrameSprite.ContentSize.Width / 2f, MyShopSelectionFrameSprite.PositionY);
            // Earlier actions are stopped first so repeated calls don't stack several endless
            // bobbing actions.
            MyShopSelectionArrowSprite.StopAllActions();
            // The arrow bobs left and back by a quarter of its width, on a 0.5 s cycle.
            var aSlidingOut = new CNEaseSineOut(new CCMoveBy(0.25f, new CCPoint(-MyShopSelectionArrowSprite.ContentSize.Width / 4f, 0f)));
            var aSlidingIn = new CNEaseSineIn(new CCMoveBy(0.25f, new CCPoint(MyShopSelectionArrowSprite.ContentSize.Width / 4f, 0f)));
            var aSlideAction = new CCRepeatForever(new CCSequence(aSlidingOut, aSlidingIn));
            MyShopSelectionArrowSprite.RunAction(aSlideAction);
        }

        /// <summary>
        /// Called at the end of an open or close animation, with data holding the new active state.
        /// </summary>
        private void SwitchShopInteraction(CCNode sender, object data)
        {
            // With no shop attached, purchases are committed and GameScene.DisableMobileShop is
            // called instead of changing state.
            if (MyShop == null)
            {
                CommitShopPurchases();
                ((GameScene)(LevelLayer.Parent)).DisableMobileShop();
                return;
            }

            MyShopActive = (Boolean)data;

            if (MyShopActive)
            {
                // Clears movement input so the player doesn't drift while the menu is open.
                MoveRatio = CCPoint.Zero;
            }
            else
            {
                // Closing hides the selection marker, then walks the player out.
                MyShopSelectionArrowSprite.StopAllActions();
                MyShopSelectionArrowSprite.Visible = false;
                MyShopSelectionFrameSprite.Visible = false;
                ExitFromShop();
            }
        }

        /// <summary>
        /// Commits purchases for a local player, detaches from the shop and walks the player down
        /// out of it. MyShop must be non-null here.
        /// </summary>
        public void ExitFromShop()
        {
            switch (PlayerManager)
            {
                case PlayerManagers.Player:
                    CommitShopPurchases();
                    break;
            }

            MyShop.InPlayers.Remove(this);
            MyShop = null;
            ResetPlayerAction();
            CurrentPlayerAction = PlayerActions.Fall;
            Visible = true;
            // The exit walk goes straight down by three quarters of General.SizeConstant, at the
            // same 0.75 walk speed used on entry.
            var aMoveTo = new CCPoint(0f, -General.SizeConstant * 3f / 4f);
            LastMoveRatio = CCPoint.Zero;
            MoveRatio = CCPoint.Zero;
            Direction = ItemDirections.Down;
            var aRunAction = (CCSpeed)this.GetActionListFromDirection(this.Direction, true)[ItemAnimations.Walk];
            aRunAction.Speed = 0.75f;
            var aMove = new CNEaseSineIn(new CNMoveBy(aMoveTo.Length / MoveSpeed / aRunAction.Speed, aMoveTo, LevelLayer, true));
            // When the walk ends, ActionEnded receives ItemAnimations.Fall.
            var aCallAction = new CCCallFuncND(ActionEnded, ItemAnimations.Fall);
            var aSequenceAction = new CCSequence(aMove, aCallAction);
            RunAction(aRunAction);
            RunAction(aSequenceAction);
            // Fades from black back to the tint saved in EnterToShop, over the same time as the
            // walk.
            var DarkAction = new CCTintTo(aMove.Duration, MyBeforeShopTint.R, MyBeforeShopTint.G, MyBeforeShopTint.B);
            RunAction(DarkAction);

            if (!Settings.IsLocalPlay())
            {
                switch (PlayerManager)
                {
                    case PlayerManagers.Player:
                        // Purchase data is sent in this order: special attack level, throw item
                        // count, life count.
                        MyMPData.Add(ByteKeys.PurchaseData, new int[] { MySpecialAttackLevel, MyThrowItemCount, MyLifeCount });
                        SendMultiPlayerData(NetworkMessages.MultiPlayerGetItemPlayer, true, false);
                        break;
                }
            }

            // Turns the virtual gamepad back on when it is the current input type.
            if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
            {
                General.VirtualGamePad.GamePadEnabled = true;
            }
        }

        /// <summary>
        /// Leaves the shop at once, with no animation and without CommitShopPurchases. MyShop must
        /// be non-null.
        /// </summary>
        public void ForcedExitFromShop()
        {
            StopAllActions();
            MyShopActive = false;
            MyShopSelectionArrowSprite.StopAllActions();
            MyShopSelectionArrowSprite.Visible = false;
            MyShopSelectionFrameSprite.Visible = false;
            MyShopBackgroundSprite.StopAllActions();
            // Places the background at the same off-screen spot HideShopUI slides it to: the
            // negative of the open Y, before the 2-unit drop.
            MyShopBackgroundSprite.Position = new CCPoint(UIBoundingBox.MinX, -(UIBoundingBox.MinY - (UIBoundingBox.MinY - MyShopBackgroundSprite.ContentSize.Height) / 2f));
            LastMoveRatio = CCPoint.Zero;
            MoveRatio = CCPoint.Zero;
            Direction = ItemDirections.Down;
            // Puts the player where the exit walk in ExitFromShop would have ended.
            Position = MyShop.Position - new CCPoint(0f, General.SizeConstant * 3f / 4f);
            // Restores the tint saved when the player entered the shop.
            Color = MyBeforeShopTint;
            Visible = true;
            MyShop.InPlayers.Remove(this);
            MyShop = null;
            ResetPlayerAction();
        }
    }
}
