/*
 * Builds and runs the mobile shop screen, where power gems are spent on thrown items, magic level,
 * lives and ability levels, and where in-app purchases, rewarded videos and an offer wall add
 * gems. The constructor loads the sprite sheet and calls InitStoreUI, which reads the Shop_Mobile
 * layout file and creates one half-screen page per BigMenu element. Each minus/plus pair is linked
 * to its partner and to a count label or progress layer through UserData and UserObject.
 * PrepareShopEntry must run each time the shop is shown: it refreshes store prices, button states
 * and labels, resets paging, and starts the shopkeeper idle loop and menu ticking. Spending in the
 * rows changes only the player's pending (temp) counters and MySkillPurchaseCount, and
 * UpdatePlusMinusButtons re-derives every row from that shared state; purchase, restore, video and
 * offer-wall taps lock the buttons until the matching public Process method unlocks them.
 */
using Cocos2D;
using CocosDenshion;
using Microsoft.AppCenter.Analytics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SyteVik
{
    /// <summary>
    /// Layer holding the whole shop for one player. Its public Process methods are the return
    /// points where the results of store and ad flows are applied.
    /// </summary>
    public class CNMobileStoreLayer : CCLayer
    {
        /// <summary>
        /// Read-only access to the player passed to the constructor. Every counter the shop reads
        /// or writes, both stored and pending, belongs to this object.
        /// </summary>
        public CNPlayerSprite Player { get { return PPlayer; } }
        private CNPlayerSprite PPlayer;
        private CCLayer MyShopMenuBackgroundLayer;
        private CCSprite MyShopPowerGemIcon;
        private CCLabelBMFont MyShopPowerGemCountLabel;
        private CCSprite MyShopBackgroundSprite;
        private CCSprite MyShopKeeperSprite;
        private CCMenuItemSprite MyMobileShopLeftMenuItem;
        private CCMenu MyMobileShopLeftMenu;
        private CCMenuItemSprite MyMobileShopRightMenuItem;
        private CCMenu MyMobileShopRightMenu;
        private CNMobileMenuItem MyMobileShopBackMenuItem;
        private CCMenuItemSprite MyMobileShopRestoreMenuItem;
        private CCMenu MyMobileShopRestoreMenu;
        private CCLabelBMFont MyShopRestoreLabel;
        private CCMenuItemSprite MyVideoOfferButton;
        private CCMenuItemSprite MyOfferWallButton;
        private CCMenuItemSprite MyRemoveAdsButton;
        /// <summary>
        /// One entry per row that has minus/plus buttons, covering both count rows and ability
        /// progress rows. Each minus button's UserObject is its plus button, so this list alone
        /// lets UpdatePlusMinusButtons reach every row.
        /// </summary>
        private List<CCMenuItemSprite> MyMinusButtons = new List<CCMenuItemSprite>();
        /// <summary>
        /// Labels of InAppItem rows. UserData holds the store product id and UserObject the gem
        /// amount from the Value attribute. PrepareShopEntry uses them to show localized prices,
        /// and ProcessPurchaseResult uses them to credit gems.
        /// </summary>
        private List<CCLabelBMFont> MyIAPLabels = new List<CCLabelBMFont>();
        /// <summary>
        /// Every button created for InAppItem, VideoOfferItem and OfferWallOfferItem rows, all
        /// switched together by EnableDisableIAPButtons.
        /// </summary>
        private List<CCMenuItemSprite> MyIAPButtons = new List<CCMenuItemSprite>();
        /// <summary>
        /// Price labels of ability progress rows, keyed by the ability's integer tag. Each label's
        /// UserData is the gem icon drawn beside it, so both can be hidden together once the
        /// ability is maxed.
        /// </summary>
        private Dictionary<int, CCLabelBMFont> MyGemCountLabels = new Dictionary<int, CCLabelBMFont>();
        /// <summary>
        /// Number of half-screen pages visible at once. Navigation steps by this many pages, and
        /// the right arrow shows only while pages remain beyond the visible pair.
        /// </summary>
        private int MyShopMenuPerPageCount = 2;
        /// <summary>
        /// Shopkeeper pose flag that decides which animation set RunNextShopKeeperAnimation picks
        /// from. Only the hands animations flip it.
        /// </summary>
        private bool MyShopKeeperHandsOnDesk;
        /// <summary>
        /// The six shopkeeper actions are built once in the constructor and reused on every idle
        /// cycle. Set 1 plays while the hands are off the desk, set 2 while they are on it.
        /// </summary>
        private CCFiniteTimeAction MyShopKeeperEyeBlinkAnimation1;
        private CCFiniteTimeAction MyShopKeeperHeadNodgeAnimation1;
        private CCFiniteTimeAction MyShopKeeperHandsAnimation1;
        private CCFiniteTimeAction MyShopKeeperEyeBlinkAnimation2;
        private CCFiniteTimeAction MyShopKeeperHeadNodgeAnimation2;
        private CCFiniteTimeAction MyShopKeeperHandsAnimation2;
        /// <summary>
        /// Count of BigMenu pages, incremented at each BigMenu end tag. During parsing it is also
        /// the index of the page being built, which decides button placement for even and odd
        /// pages.
        /// </summary>
        private int MyShopPageCount;
        /// <summary>
        /// Index of the leftmost visible page. PrepareShopEntry resets it to 0 and the arrows move
        /// it by two.
        /// </summary>
        private int MyCurrentShopPageNo;
        /// <summary>
        /// Gem cost of the next ability level, indexed by owned plus pending levels. The ten
        /// entries match the level cap of 10, so indexes 0 to 9 are read only while the total is
        /// below 10. Example: owned 3 and pending 0 means level 4 costs 45.
        /// </summary>
        private int[] MyAbilityPrices = { 5, 10, 25, 45, 70, 100, 135, 175, 225, 300 };
        /// <summary>
        /// Half-transparent black overlay shown while a purchase or restore is running. It is added
        /// as the last child so it draws above the shop.
        /// </summary>
        private CCLayerColor MyIAPFadeLayer;

        public CNMobileStoreLayer(CNPlayerSprite player)
        {
            AnchorPoint = CCPoint.Zero;
            Position = CCPoint.Zero;
            PPlayer = player;
            // The sheet must be in the frame cache before InitStoreUI runs, because every sprite
            // there is looked up by frame name.
            CCSpriteFrameCache.SharedSpriteFrameCache.AddSpriteFramesWithFile("MobileStoreSheet.plist");
            // The cheer effect is preloaded only when sound is on. AnimatePowerGemIncrease plays
            // it under the same condition.
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PreloadEffect("MiniGameCheer");
            }
            // Player is assigned first because InitStoreUI reads the player's counts and ability
            // levels while building rows.
            InitStoreUI();

            // The shopkeeper animations are made from frames of the Mobile_Store_ShopKeeper sheet.
            // They are stored here and run only from RunNextShopKeeperAnimation.
            MyShopKeeperEyeBlinkAnimation1 = new CCSequence(
                General.CreateAnimation("Mobile_Store_ShopKeeper", 0.1f, 0, 1),
                General.CreateAnimation("Mobile_Store_ShopKeeper", 0.1f));
            MyShopKeeperHeadNodgeAnimation1 = new CCSequence(
                General.CreateAnimation("Mobile_Store_ShopKeeper", 0.5f, 2, 2),
                General.CreateAnimation("Mobile_Store_ShopKeeper", 0.1f));
            MyShopKeeperHandsAnimation1 = General.CreateAnimation("Mobile_Store_ShopKeeper", 0.1f, 3, 5);
            MyShopKeeperEyeBlinkAnimation2 = new CCSequence(
                General.CreateAnimation("Mobile_Store_ShopKeeper", 0.1f, 5, 6),
                General.CreateAnimation("Mobile_Store_ShopKeeper", 0.1f, 5, 5));
            MyShopKeeperHeadNodgeAnimation2 = new CCSequence(
                General.CreateAnimation("Mobile_Store_ShopKeeper", 0.5f, 7, 7),
                General.CreateAnimation("Mobile_Store_ShopKeeper", 0.1f, 5, 5));
            MyShopKeeperHandsAnimation2 = new CCSequence(
                General.CreateAnimation("Mobile_Store_ShopKeeper", 0.1f, 4, 3),
                General.CreateAnimation("Mobile_Store_ShopKeeper", 0.1f));
        }

        /// <summary>
        /// Per-frame tick that forwards to CNMenuManager, which holds the back item registered by
        /// AnimateBackMenu. It runs only after PrepareShopEntry calls ScheduleUpdate.
        /// </summary>
        public override void Update(float dt)
        {
            CNMenuManager.Update(dt);
        }

        /// <summary>
        /// Builds the static shop in this order: background, shopkeeper, gem header, arrows, back
        /// and restore items, every page from the layout file, and finally the fade overlay.
        /// Calling it again would add a second set of children and append to the row lists.
        /// </summary>
        public void InitStoreUI()
        {
            MyShopBackgroundSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Background.png"));
            MyShopBackgroundSprite.AnchorPoint = CCPoint.Zero;
            MyShopBackgroundSprite.IsAntialiased = false;
            AddChild(MyShopBackgroundSprite);

            MyShopKeeperSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_ShopKeeper_0.png"));
            MyShopKeeperSprite.AnchorPoint = new CCPoint(0.5f, 0);
            MyShopKeeperSprite.Position = new CCPoint(General.ScreenSize.Width / 2, 55);
            MyShopKeeperSprite.IsAntialiased = false;
            // The shopkeeper is a child of the background, so it draws above it and moves with it.
            MyShopBackgroundSprite.AddChild(MyShopKeeperSprite);

            MyShopPowerGemIcon = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_GemsIcon.png"));
            MyShopPowerGemIcon.IsAntialiased = false;
            MyShopPowerGemIcon.AnchorPoint = new CCPoint(0.5f, 0.5f);
            AddChild(MyShopPowerGemIcon);
            // The header starts with 0 in place of the # placeholder. UpdatePowerGemCountLabel
            // later writes the real balance and re-centres the label.
            MyShopPowerGemCountLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", "0"),
                "InGameNameFont" + Translation.FileExtension);
            MyShopPowerGemCountLabel.AnchorPoint = new CCPoint(0.5f, 1);
            MyShopPowerGemCountLabel.Scale = 1.5f;
            MyShopPowerGemCountLabel.IsAntialiased = false;
            AddChild(MyShopPowerGemCountLabel);

            // Both arrows start hidden. UpdateNavigation and PrepareShopEntry decide their
            // visibility from the page counters.
            MyMobileShopLeftMenuItem = new CCMenuItemSprite(
                    new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Navigate_Left.png")),
                    new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Navigate_Left.png")),
                    ShopLeftClicked);
            ((CCSprite)MyMobileShopLeftMenuItem.SelectedImage).Opacity = 128;
            MyMobileShopLeftMenuItem.AnchorPoint = new CCPoint(0, 0.5f);
            MyMobileShopLeftMenuItem.Position = new CCPoint(MyShopBackgroundSprite.PositionY + General.SizeConstant / 8, MyShopBackgroundSprite.ContentSize.Height / 2);
            MyMobileShopLeftMenu = new CCMenu(MyMobileShopLeftMenuItem);
            MyMobileShopLeftMenu.Position = CCPoint.Zero;
            MyMobileShopLeftMenu.Visible = false;
            AddChild(MyMobileShopLeftMenu);

            MyMobileShopRightMenuItem = new CCMenuItemSprite(
                    new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Navigate_Right.png")),
                    new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Navigate_Right.png")),
                    ShopRightClicked);
            ((CCSprite)MyMobileShopRightMenuItem.SelectedImage).Opacity = 128;
            MyMobileShopRightMenuItem.AnchorPoint = new CCPoint(1, 0.5f);
            MyMobileShopRightMenuItem.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width - General.SizeConstant / 8, MyShopBackgroundSprite.ContentSize.Height / 2);
            MyMobileShopRightMenu = new CCMenu(MyMobileShopRightMenuItem);
            MyMobileShopRightMenu.Position = CCPoint.Zero;
            MyMobileShopRightMenu.Visible = false;
            AddChild(MyMobileShopRightMenu);

            // The back item carries its caption text. AnimateBackMenu flies it in and out, and
            // ShopBackClicked ignores taps while that flight is running.
            MyMobileShopBackMenuItem = new CNMobileMenuItem(
                new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Back.png")),
                new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Back.png")), 
                General.ToTitleCase(Translation.Sentences[SentenceDefinitions.Back], false), ItemDirections.DownLeft, "InGameNameFont" + Translation.FileExtension,
                ShopBackClicked, General.BackButtonFrame);
            ((CCSprite)MyMobileShopBackMenuItem.SelectedImage).Opacity = 128;
            MyMobileShopBackMenuItem.AnchorPoint = new CCPoint(0.5f, 0.5f);
            // This resting position is set again in AnimateBackMenu on each entry, because the
            // exit flight leaves the item one screen below.
            MyMobileShopBackMenuItem.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width / 2, General.MobileButtonSpace + MyMobileShopBackMenuItem.ContentSize.Height / 2);
            CCMenu tempMenu = new CCMenu(MyMobileShopBackMenuItem);
            tempMenu.Position = CCPoint.Zero;
            AddChild(tempMenu);

            // The restore item gets its real position in PrepareShopEntry, beside the restore
            // label, once the header label's position is known.
            MyMobileShopRestoreMenuItem = new CCMenuItemSprite(
                new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Restore_Small.png")),
                new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Restore_Small.png")),
                new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Restore_Small_GreyedOut.png")),
                ShopRestoreClicked);
            ((CCSprite)MyMobileShopRestoreMenuItem.SelectedImage).Opacity = 128;
            MyMobileShopRestoreMenuItem.AnchorPoint = new CCPoint(0, 0.5f);
            MyMobileShopRestoreMenuItem.Position = new CCPoint(MyShopBackgroundSprite.PositionY + General.SizeConstant / 8, MyShopBackgroundSprite.ContentSize.Height / 2);
            MyMobileShopRestoreMenu = new CCMenu(MyMobileShopRestoreMenuItem);
            MyMobileShopRestoreMenu.Position = CCPoint.Zero;
            AddChild(MyMobileShopRestoreMenu);
            MyShopRestoreLabel = new CCLabelBMFont(Translation.Sentences[SentenceDefinitions.Restore], "InGameNameFont" + Translation.FileExtension);
            MyShopRestoreLabel.AnchorPoint = new CCPoint(1, 0.5f);
            MyShopRestoreLabel.IsAntialiased = false;
            AddChild(MyShopRestoreLabel);

            // All pages are children of this one layer, so moving it in UpdateNavigation scrolls
            // every page at once.
            MyShopMenuBackgroundLayer = new CCLayer();
            AddChild(MyShopMenuBackgroundLayer);
            // Parser state shared across elements. tempLayer is the current page, and tempCurrentY
            // is the running top of the next row, counting down from 0. tempMaxX is the right edge
            // of the last row's plus button and is used to centre the page.
            CCLayer tempLayer = null;
            float tempYOffset = 0;
            float tempCurrentY = 0;
            float tempMaxX = 0;

            // The layout file text goes through General.XORDecrypt with a key from
            // General.SortString before NanoXML parsing. Rows are built in document order and
            // stacked downward.
            NanoXMLDocument tempDoc = new NanoXMLDocument(General.XORDecrypt(General.ReadAllFileText(General.GetContentPath() + "Content/Levels/Shop_Mobile.xml"), General.SortString("Shop_Mobile")));
            // Streaming read: start tags create pages and rows, and among end tags only BigMenu
            // does work, by positioning the finished page.
            while (tempDoc.Read())
            {
                switch (tempDoc.ReaderState)
                {
                    case NanoXMLReaderState.Element:
                        switch (tempDoc.ReaderNode.Name)
                        {
                            case "Shop":
                                break;
                            // Each BigMenu opens a new page layer and restarts the row position.
                            // Row elements must sit inside a BigMenu, since tempLayer is null
                            // before the first one.
                            case "BigMenu":
                                tempCurrentY = tempYOffset;
                                tempLayer = new CCLayer();
                                MyShopMenuBackgroundLayer.AddChild(tempLayer);
                                break;
                            case "ThrowItem":
                            case "MagicItem":
                            case "LifeItem":
                                {
                                    // Exit is only an initial value. The inner switch always
                                    // replaces it, because the outer case admits only these three
                                    // names.
                                    ShopItemTypes tempItem = ShopItemTypes.Exit;
                                    switch (tempDoc.ReaderNode.Name)
                                    {
                                        case "ThrowItem":
                                            tempItem = ShopItemTypes.ThrowItem;
                                            break;
                                        case "MagicItem":
                                            tempItem = ShopItemTypes.MagicItem;
                                            break;
                                        case "LifeItem":
                                            tempItem = ShopItemTypes.LifeItem;
                                            break;
                                    }
                                    // A count row is a gap and then a panel hanging down from
                                    // tempCurrentY (anchored top-left). The panel starts one
                                    // minus-button width to the right, less half a spacing, so it
                                    // slightly overlaps the minus button.
                                    tempCurrentY -= General.MobileButtonSpace;
                                    var tempMinusSprite = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Minus_Small.png");
                                    CCSprite tempItemSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_ItemPanel.png"));
                                    tempItemSprite.AnchorPoint = new CCPoint(0, 1);
                                    tempItemSprite.Position = new CCPoint(tempMinusSprite.Rect.Size.Width - General.MobileButtonSpace / 2, tempCurrentY);
                                    tempLayer.AddChild(tempItemSprite);

                                    CCMenuItemSprite tempMinusButton = new CCMenuItemSprite(
                                        new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Minus_Small.png")),
                                        new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Minus_Small.png")),
                                        new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Minus_Small_GreyedOut.png")),
                                        ItemMinusClicked);
                                    ((CCSprite)tempMinusButton.SelectedImage).Opacity = 128;
                                    tempMinusButton.AnchorPoint = new CCPoint(0, 0.5f);
                                    tempMinusButton.Position = new CCPoint(0, tempCurrentY - tempItemSprite.ContentSize.Height / 2);
                                    // No pending purchase exists yet, so minus starts disabled.
                                    // UpdatePlusMinusButtons recomputes it on every shop entry.
                                    tempMinusButton.Enabled = false;
                                    // Both buttons carry the item type in Tag. UpdateShopCountItem
                                    // reads it from whichever button was tapped.
                                    tempMinusButton.Tag = (int)tempItem;
                                    MyMinusButtons.Add(tempMinusButton);
                                    CCMenuItemSprite tempPlusButton = new CCMenuItemSprite(
                                        new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Plus_Small.png")),
                                        new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Plus_Small.png")),
                                        new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Plus_Small_GreyedOut.png")),
                                        ItemPlusClicked);
                                    ((CCSprite)tempPlusButton.SelectedImage).Opacity = 128;
                                    tempPlusButton.AnchorPoint = new CCPoint(0, 0.5f);
                                    tempPlusButton.Position = new CCPoint(tempItemSprite.PositionX + tempItemSprite.ContentSize.Width - General.MobileButtonSpace / 2, tempCurrentY - tempItemSprite.ContentSize.Height / 2);
                                    tempPlusButton.Tag = (int)tempItem;
                                    CCMenu tempItemMenu = new CCMenu(tempMinusButton, tempPlusButton);
                                    tempItemMenu.Position = CCPoint.Zero;
                                    tempLayer.AddChild(tempItemMenu);

                                    // The Icon attribute names a sprite frame already in the
                                    // cache, placed at a quarter of the panel width.
                                    CCSprite tempIcon = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(tempDoc.ReaderNode.GetAttribute("Icon").Value));
                                    tempIcon.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                    tempIcon.Position = new CCPoint(tempItemSprite.ContentSize.Width / 4, tempItemSprite.ContentSize.Height / 2);
                                    tempItemSprite.AddChild(tempIcon);

                                    CCLabelBMFont tempFirstX = new CCLabelBMFont("X", "InGameNameFont.fnt");
                                    tempFirstX.IsAntialiased = false;
                                    tempFirstX.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                    tempFirstX.Position = new CCPoint(tempItemSprite.ContentSize.Width / 2, tempItemSprite.ContentSize.Height / 2);
                                    tempItemSprite.AddChild(tempFirstX);

                                    CCLabelBMFont tempCountLabel = new CCLabelBMFont("0", "InGameNameFont.fnt");
                                    tempCountLabel.IsAntialiased = false;
                                    tempCountLabel.Scale = 1.5f;
                                    tempCountLabel.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                    tempCountLabel.Position = new CCPoint(tempItemSprite.ContentSize.Width * 3 / 4, tempItemSprite.ContentSize.Height / 2);
                                    // The item type is stored on the label so
                                    // UpdatePlusMinusButtons can recognise count rows and apply
                                    // each type's price and cap.
                                    tempCountLabel.UserData = tempItem;
                                    tempItemSprite.AddChild(tempCountLabel);

                                    CCSprite tempGemIcon = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_GemsIcon.png"));
                                    tempGemIcon.IsAntialiased = false;
                                    tempGemIcon.Scale = 0.5f;
                                    tempGemIcon.AnchorPoint = new CCPoint(0, 0);
                                    tempItemSprite.AddChild(tempGemIcon);

                                    CCLabelBMFont tempGemCountLabel = new CCLabelBMFont("0", "InGameNameFont" + Translation.FileExtension);
                                    tempGemCountLabel.IsAntialiased = false;
                                    tempGemCountLabel.Scale = 0.75f;
                                    tempGemCountLabel.AnchorPoint = new CCPoint(0, 0);
                                    tempItemSprite.AddChild(tempGemCountLabel);
                                    // The count shows the player's current amount. The price text
                                    // of 100, 50 or 250 matches the gem cost charged per step in
                                    // UpdateShopCountItem.
                                    switch (tempItem)
                                    {
                                        case ShopItemTypes.ThrowItem:
                                            tempCountLabel.Text = Player.GetPlayerThrowItemCount().ToString();
                                            tempGemCountLabel.Text = "100";
                                            break;
                                        case ShopItemTypes.MagicItem:
                                            tempCountLabel.Text = Player.GetPlayerSpecialAttackLevel().ToString();
                                            tempGemCountLabel.Text = "50";
                                            break;
                                        case ShopItemTypes.LifeItem:
                                            tempCountLabel.Text = Player.GetPlayerLifeCount().ToString();
                                            tempGemCountLabel.Text = "250";
                                            break;
                                    }
                                    // The price label starts at the panel's right edge, and the
                                    // gem icon follows after the label's scaled width. Example:
                                    // with panel width 200 and label width 40 at scale 0.75, the
                                    // icon sits at x = 230.
                                    tempGemCountLabel.Position = new CCPoint(tempItemSprite.ContentSize.Width, 0);
                                    tempGemIcon.Position = new CCPoint(tempGemCountLabel.PositionX + tempGemCountLabel.ContentSize.Width * tempGemCountLabel.Scale, 
                                        1 - (tempGemIcon.ContentSize.Height * tempGemIcon.Scale - tempGemCountLabel.ContentSize.Height * tempGemIcon.Scale) / 2);

                                    // Cross-links: both buttons reach the count label, and each
                                    // reaches its partner through UserObject. UpdateShopCountItem
                                    // and UpdatePlusMinusButtons depend on these links.
                                    tempMinusButton.UserData = tempCountLabel;
                                    tempPlusButton.UserData = tempCountLabel;
                                    tempPlusButton.UserObject = tempMinusButton;
                                    tempMinusButton.UserObject = tempPlusButton;
                                    // Saved to centre the page at its BigMenu end tag. The last
                                    // row built on the page sets the value.
                                    tempMaxX = tempPlusButton.PositionX + tempPlusButton.ContentSize.Width;
                                    // The next row starts below this panel.
                                    tempCurrentY -= tempItemSprite.ContentSize.Height;
                                }
                                break;
                            case "ProgressItem":
                                {
                                    {
                                        // A progress row keeps its ten segments in their own
                                        // layer. The layer's Tag is the ability parsed from Name,
                                        // and Enum.Parse throws if Name is not a PlayerAbilities
                                        // member.
                                        CCLayer tempProgressLayer = new CCLayer();
                                        tempProgressLayer.Tag = (int)(PlayerAbilities)Enum.Parse(typeof(PlayerAbilities), tempDoc.ReaderNode.GetAttribute("Name").Value);
                                        tempLayer.AddChild(tempProgressLayer);
                                        CCMenuItemSprite tempMinusButton = new CCMenuItemSprite(
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Minus_Small.png")),
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Minus_Small.png")),
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Minus_Small_GreyedOut.png")),
                                            ProgressMinusClicked);
                                        ((CCSprite)tempMinusButton.SelectedImage).Opacity = 128;
                                        tempMinusButton.AnchorPoint = new CCPoint(0, 0.5f);
                                        tempMinusButton.Enabled = false;
                                        // This minus button links to the progress layer instead of
                                        // a label. UpdatePlusMinusButtons relies on that type
                                        // difference to choose the progress branch.
                                        tempMinusButton.UserData = tempProgressLayer;
                                        MyMinusButtons.Add(tempMinusButton);
                                        var tempProgressSprite = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_AttributeSection_GreyedOut.png");
                                        var tempProgressX = tempMinusButton.ContentSize.Width - General.MobileButtonSpace / 2;
                                        // The Name attribute also serves as the caption, drawn at
                                        // half scale above the bar and layered above it (z 1).
                                        CCLabelBMFont tempLabel = new CCLabelBMFont(tempDoc.ReaderNode.GetAttribute("Name").Value, "KeysFont.fnt");
                                        tempLabel.IsAntialiased = false;
                                        tempLabel.Scale = 0.5f;
                                        tempLabel.AnchorPoint = new CCPoint(0, 0);
                                        tempLabel.Position = new CCPoint(tempProgressX, tempCurrentY - tempLabel.ContentSize.Height * (1 - tempLabel.Scale));
                                        tempLayer.AddChild(tempLabel, 1);
                                        // The segments are tagged 1 to 10 from left to right, each
                                        // one frame width further along. UpdateShopProgressItem
                                        // finds them by these tags, so the count has to stay at 10
                                        // to match the level cap and MyAbilityPrices.
                                        for (int i = 1; i <= 10; i++)
                                        {
                                            {
                                                CCSprite tempAbilitySprite = new CCSprite(tempProgressSprite);
                                                tempAbilitySprite.AnchorPoint = new CCPoint(0, 0.5f);
                                                tempAbilitySprite.Position = new CCPoint(tempProgressX, 0);
                                                tempAbilitySprite.Tag = i;
                                                tempProgressLayer.AddChild(tempAbilitySprite, 0);
                                                // After the loop, tempProgressX is the right end of
                                                // the bar, which the price and plus button are
                                                // placed from.
                                                tempProgressX += tempProgressSprite.Rect.Size.Width;
                                            }
                                        }
                                        // Segment y is 0 inside the layer, so the layer itself is
                                        // lowered to sit half a segment height below the caption.
                                        tempProgressLayer.Position = new CCPoint(0, tempLabel.PositionY - tempProgressSprite.Rect.Size.Height / 2);
                                        {
                                            var tempGemSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_GemsIcon.png"));
                                            tempGemSprite.IsAntialiased = false;
                                            tempGemSprite.Scale = 0.5f;
                                            tempGemSprite.AnchorPoint = new CCPoint(1, 0);
                                            tempLayer.AddChild(tempGemSprite);
                                            // The text 100 is only a placeholder.
                                            // UpdatePlusMinusButtons replaces it with the next
                                            // level's price, or hides it at the cap.
                                            CCLabelBMFont tempGemCountLabel = new CCLabelBMFont("100", "InGameNameFont.fnt");
                                            tempGemCountLabel.IsAntialiased = false;
                                            tempGemCountLabel.Scale = 0.75f;
                                            tempGemCountLabel.AnchorPoint = new CCPoint(1, 0);
                                            tempLayer.AddChild(tempGemCountLabel);
                                            // The gem icon is right-anchored at the bar's end,
                                            // below the bar. The label is right-anchored just left
                                            // of it and vertically centred on it.
                                            tempGemSprite.Position = new CCPoint(tempProgressX, tempCurrentY - tempProgressSprite.RectInPixels.Size.Height - tempGemSprite.ContentSize.Height * tempGemSprite.Scale * 2);
                                            tempGemCountLabel.Position = new CCPoint(tempGemSprite.PositionX - tempGemSprite.ContentSize.Width * tempGemSprite.Scale,
                                                                                        tempGemSprite.PositionY + (tempGemSprite.ContentSize.Height * tempGemSprite.Scale - tempGemCountLabel.ContentSize.Height * tempGemCountLabel.Scale) / 2);
                                            tempGemCountLabel.UserData = tempGemSprite;
                                            // Dictionary.Add throws on a duplicate key, so each
                                            // ability may appear in only one ProgressItem.
                                            MyGemCountLabels.Add(tempProgressLayer.Tag, tempGemCountLabel);
                                        }
                                        CCMenuItemSprite tempPlusButton = new CCMenuItemSprite(
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Plus_Small.png")),
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Plus_Small.png")),
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Plus_Small_GreyedOut.png")),
                                            ProgressPlusClicked);
                                        ((CCSprite)tempPlusButton.SelectedImage).Opacity = 128;
                                        tempPlusButton.AnchorPoint = new CCPoint(0, 0.5f);
                                        // Initial rule only: below level 10 with any gems left.
                                        // UpdatePlusMinusButtons later applies the real next-level
                                        // price.
                                        tempPlusButton.Enabled = Player.MyPlayerAbilities[(PlayerAbilities)tempProgressLayer.Tag] < 10 &&
                                                           Player.MySkillPurchaseCount > 0;
                                        tempPlusButton.UserData = tempProgressLayer;
                                        tempPlusButton.UserObject = tempMinusButton;
                                        tempMinusButton.UserObject = tempPlusButton;
                                        // Both buttons sit at the bar's height. Minus is at x 0
                                        // and plus just after the bar end, pulled back by half a
                                        // spacing.
                                        tempMinusButton.Position = new CCPoint(0, tempCurrentY - tempProgressSprite.Rect.Size.Height + 2);
                                        tempPlusButton.Position = new CCPoint(tempProgressX - General.MobileButtonSpace / 2, tempCurrentY - tempProgressSprite.Rect.Size.Height + 2);
                                        CCMenu tempProgressMenu = new CCMenu(tempMinusButton, tempPlusButton);
                                        tempProgressMenu.Position = CCPoint.Zero;
                                        tempLayer.AddChild(tempProgressMenu);
                                        tempMaxX = tempPlusButton.PositionX + tempPlusButton.ContentSize.Width;
                                        // The next row starts below the plus button plus two
                                        // spacings.
                                        tempCurrentY -= tempPlusButton.ContentSize.Height + General.MobileButtonSpace * 2;
                                        // Colours the segments from the player's stored and
                                        // pending levels right away.
                                        UpdateShopProgressItem(tempProgressLayer);
                                    }
                                }
                                break;
                            case "InAppItem":
                            case "VideoOfferItem":
                            case "OfferWallOfferItem":
                                {
                                    // An offer row uses the same panel placement as count rows,
                                    // with the icon in the upper part, an info label in the lower
                                    // quarter, and one action button beside the panel.
                                    tempCurrentY -= General.MobileButtonSpace;
                                    var tempMinusSprite = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_Minus_Small.png");
                                    CCSprite tempItemSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_ItemPanel.png"));
                                    tempItemSprite.AnchorPoint = new CCPoint(0, 1);
                                    tempItemSprite.Position = new CCPoint(tempMinusSprite.Rect.Size.Width - General.MobileButtonSpace / 2, tempCurrentY);
                                    tempLayer.AddChild(tempItemSprite);

                                    CCSprite tempIcon = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(tempDoc.ReaderNode.GetAttribute("Icon").Value));
                                    tempIcon.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                    tempIcon.Position = new CCPoint(tempItemSprite.ContentSize.Width / 2, tempItemSprite.ContentSize.Height * 3 / 4);
                                    tempItemSprite.AddChild(tempIcon);

                                    // The info text is the Value attribute, with a second line
                                    // holding the Price attribute for InAppItem only.
                                    // PrepareShopEntry replaces that price with the store's
                                    // localized price when the product is listed.
                                    CCLabelBMFont tempInfoLabel = new CCLabelBMFont(tempDoc.ReaderNode.GetAttribute("Value").Value + (tempDoc.ReaderNode.Name == "InAppItem" ? "\n" + tempDoc.ReaderNode.GetAttribute("Price").Value : ""), "InGameNameFont" + Translation.FileExtension);
                                    tempInfoLabel.IsAntialiased = false;
                                    tempInfoLabel.Scale = 0.75f;
                                    tempInfoLabel.AnchorPoint = new CCPoint(0.5f, 0.5f);
                                    tempInfoLabel.Position = new CCPoint(tempItemSprite.ContentSize.Width / 2, tempItemSprite.ContentSize.Height / 4);
                                    tempInfoLabel.HorizontalAlignment = Cocos2D.CCTextAlignment.Center;
                                    tempItemSprite.AddChild(tempInfoLabel);
                                    // Only IAP labels are recorded, with the product id and gem
                                    // amount that ProcessPurchaseResult matches against.
                                    if (tempDoc.ReaderNode.Name == "InAppItem")
                                    {
                                        tempInfoLabel.UserData = tempDoc.ReaderNode.GetAttribute("Name").Value;
                                        tempInfoLabel.UserObject = tempDoc.ReaderNode.GetAttribute("Value").Value;
                                        MyIAPLabels.Add(tempInfoLabel);
                                    }
                                    CCMenuItemSprite tempButton = null;
                                    if (tempDoc.ReaderNode.Name == "InAppItem")
                                    {
                                        tempButton = new CCMenuItemSprite(
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Buy_Icon_Green.png")),
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Buy_Icon_Green.png")),
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Buy_Icon_Grey.png")),
                                            BuyIAPClicked);
                                        // The remove-ads product is kept separately so it can be
                                        // disabled once Settings.RemoveAds is set.
                                        if (tempDoc.ReaderNode.GetAttribute("Name").Value == "iap_clnnremoveads")
                                        {
                                            MyRemoveAdsButton = tempButton;
                                        }
                                    }
                                    else if (tempDoc.ReaderNode.Name == "VideoOfferItem")
                                    {
                                        tempButton = new CCMenuItemSprite(
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Watch_Ad_Green.png")),
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Watch_Ad_Green.png")),
                                            new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Watch_Ad_Grey.png")),
                                            VideoOfferClicked);
                                        // Only one video button and one offer-wall button are
                                        // remembered. If the layout had several, the last of each
                                        // would be kept.
                                        MyVideoOfferButton = tempButton;
                                    }
                                    else
                                    {
                                        tempButton = new CCMenuItemSprite(
                                             new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("OfferWall_Green.png")),
                                             new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("OfferWall_Green.png")),
                                             new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("OfferWall_Grey.png")),
                                             OfferWallOfferClicked);
                                        MyOfferWallButton = tempButton;
                                    }
                                    ((CCSprite)tempButton.SelectedImage).Opacity = 128;
                                    // On even-indexed pages the button is anchored left just
                                    // before the panel's right edge and extends past it. On odd
                                    // pages it is anchored right near the panel's left edge and
                                    // extends the other way.
                                    tempButton.AnchorPoint = new CCPoint(MyShopPageCount % 2 == 0 ? 0 : 1, 0.5f);
                                    tempButton.Position = new CCPoint(MyShopPageCount % 2 == 0 ? tempItemSprite.PositionX + tempItemSprite.ContentSize.Width - General.MobileButtonSpace / 2 :
                                        tempItemSprite.PositionX + General.MobileButtonSpace / 2,
                                        tempCurrentY - tempItemSprite.ContentSize.Height / 2);
                                    // The Name attribute goes on the button. BuyIAPClicked sends
                                    // it to the store as the product id.
                                    tempButton.UserData = tempDoc.ReaderNode.GetAttribute("Name").Value;
                                    CCMenu tempIAPMenu = new CCMenu(tempButton);
                                    tempIAPMenu.Position = CCPoint.Zero;
                                    tempLayer.AddChild(tempIAPMenu);
                                    MyIAPButtons.Add(tempButton);
                                    // The next row starts below the panel plus half a spacing.
                                    tempCurrentY -= tempItemSprite.ContentSize.Height + General.MobileButtonSpace / 2;
                                }
                                break;
                        }
                        break;
                    case NanoXMLReaderState.EndElement:
                        switch (tempDoc.ReaderNode.Name)
                        {
                            case "Shop":
                                break;
                            case "BigMenu":
                                // Pages lie side by side, each half the background width. x is the
                                // page's slot plus half of the unused width, which centres the
                                // rows; y drops the page below the gem header. Example: width 480,
                                // page 1, tempMaxX 200 gives x = 240 + 20 = 260.
                                tempLayer.Position = new CCPoint((MyShopPageCount * MyShopBackgroundSprite.ContentSize.Width / 2) + 
                                                                ((MyShopBackgroundSprite.ContentSize.Width / 2) - tempMaxX) / 2,
                                                                MyShopBackgroundSprite.ContentSize.Height - MyShopPowerGemCountLabel.ContentSize.Height * MyShopPowerGemCountLabel.Scale - General.MobileButtonSpace * 2);
                                // Incremented after positioning, so the value read above is this
                                // page's index.
                                MyShopPageCount++;
                                break;
                            default:
                                break;
                        }
                        break;
                }
            }
            // A full-size black layer at opacity 128 dims the shop. It is created hidden and shown
            // by the buy and restore taps.
            MyIAPFadeLayer = new CCLayerColor(new CCColor4B(0, 0, 0));
            MyIAPFadeLayer.Opacity = 128;
            MyIAPFadeLayer.Visible = false;
            AddChild(MyIAPFadeLayer);
        }

        private void ItemMinusClicked(CCMenuItem item)
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
            }
            // The row is updated first, then every row is refreshed, because the shared gem
            // balance just changed and may enable or disable other plus buttons.
            UpdateShopCountItem(item, false);
            UpdatePlusMinusButtons();
        }
        private void ItemPlusClicked(CCMenuItem item)
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
            }
            UpdateShopCountItem(item, true);
            UpdatePlusMinusButtons();
        }
        /// <summary>
        /// Removes one pending level of an ability and refunds its price.
        /// </summary>
        private void ProgressMinusClicked(CCMenuItem item)
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
            }
            var tempProgressLayer = ((CCLayer)item.UserData);
            PlayerAbilities tempAbility = (PlayerAbilities)tempProgressLayer.Tag;
            // Decrementing before the refund makes the index, owned plus pending, point at the
            // level just removed. Example: owned 2, pending 1: pending becomes 0 and
            // MyAbilityPrices[2], which is 25, is refunded, the same amount ProgressPlusClicked
            // charged.
            Player.MyTempPlayerAbilities[tempAbility] -= 1;
            Player.MySkillPurchaseCount += MyAbilityPrices[Player.MyPlayerAbilities[tempAbility] + Player.MyTempPlayerAbilities[tempAbility]];
            // The header text is rebuilt at once. Re-centring happens only in
            // UpdatePowerGemCountLabel.
            MyShopPowerGemCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", Player.MySkillPurchaseCount.ToString());
            UpdateShopProgressItem(tempProgressLayer);
            CCMenuItemSprite tempPlusButton = (CCMenuItemSprite)item.UserObject;
            // These quick settings are overwritten by UpdatePlusMinusButtons below, which applies
            // the price-based rule.
            item.Enabled = Player.MyTempPlayerAbilities[tempAbility] > 0;
            tempPlusButton.Enabled = Player.MyPlayerAbilities[tempAbility] + Player.MyTempPlayerAbilities[tempAbility] < 10 &&
                                        ((Player.MySkillPurchaseCount < 100) ? false : true);
            UpdatePlusMinusButtons();
        }
        /// <summary>
        /// Buys one pending level of an ability at the price for the next level.
        /// </summary>
        private void ProgressPlusClicked(CCMenuItem item)
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
            }
            var tempProgressLayer = ((CCLayer)item.UserData);
            PlayerAbilities tempAbility = (PlayerAbilities)tempProgressLayer.Tag;
            // The charge comes before the increment, so the price is read at the current total.
            // Example: owned 2, pending 0: 25 is deducted, then pending becomes 1. Plus is enabled
            // only below 10, so the index stays inside the array.
            Player.MySkillPurchaseCount -= MyAbilityPrices[Player.MyPlayerAbilities[tempAbility] + Player.MyTempPlayerAbilities[tempAbility]];
            Player.MyTempPlayerAbilities[tempAbility] += 1;
            MyShopPowerGemCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", Player.MySkillPurchaseCount.ToString());
            UpdateShopProgressItem(tempProgressLayer);
            ((CCMenuItemSprite)item.UserObject).Enabled = Player.MyTempPlayerAbilities[tempAbility] > 0;
            item.Enabled = Player.MyPlayerAbilities[tempAbility] + Player.MyTempPlayerAbilities[tempAbility] < 10 &&
                                        ((Player.MySkillPurchaseCount < 100) ? false : true);
            UpdatePlusMinusButtons();
        }
        private void ShopLeftClicked(CCMenuItem item)
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
            }
            // Scrolls back one screen, which is two pages.
            MyCurrentShopPageNo -= 2;
            UpdateNavigation();
        }
        private void ShopRightClicked(CCMenuItem item)
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
            }
            // Scrolls forward one screen. The right arrow is hidden when no pages remain, which
            // keeps the index in range.
            MyCurrentShopPageNo += 2;
            UpdateNavigation();
        }
        private void BuyIAPClicked(CCMenuItem item)
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
            }
            // The screen is dimmed and all IAP, back and arrow buttons are locked until
            // ProcessPurchaseResult runs.
            MyIAPFadeLayer.Visible = true;
            EnableDisableIAPButtons(false);
            IAPManager.Instance.Player = Player;
            // UserData holds the product id taken from the layout's Name attribute. The same id is
            // logged as an analytics event.
            IAPManager.Instance.PurchaseProduct((string)item.UserData);
            Analytics.TrackEvent("Purchase Item", new Dictionary<string, string>() { { "ItemId", (string)item.UserData } });
        }
        private void VideoOfferClicked(CCMenuItem item)
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
            }
            // The game is paused while the ad shows. General.AdPlayer carries the player to the ad
            // flow and is cleared again in ProcessAfterRewardedVideo.
            CCDirector.SharedDirector.Pause();
            General.AdPlayer = Player;
            AdManager.Instance.ShowVideo(RewardedAdLocations.Shop);
        }
        private void OfferWallOfferClicked(CCMenuItem item)
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
            }
            // Same pause and hand-off for the offer wall. ProcessAfterOfferWall clears
            // General.AdPlayer afterward.
            CCDirector.SharedDirector.Pause();
            General.AdPlayer = Player;
            AdManager.Instance.ShowOfferwall(RewardedAdLocations.Shop);
        }
        /// <summary>
        /// Applies the result of a rewarded video when it ends.
        /// </summary>
        public void ProcessAfterRewardedVideo()
        {
            if (General.IsRewarded)
            {
                // A reward of 4 + CCRandom.Next(4) gems is added both to Settings.ExtraPowerGems
                // and to the spendable balance, and then settings are saved.
                var tempReward = 4 + CCRandom.Next(4);
                Settings.ExtraPowerGems += tempReward;
                Player.MySkillPurchaseCount += tempReward;
                Settings.SaveSettings();
            }
            // The sparkle effect and the button unlock run even without a reward. IsRewarded is
            // reset so the next ad starts from false.
            AnimatePowerGemIncrease();
            EnableDisableIAPButtons(true);
            General.AdPlayer = null;
            General.IsRewarded = false;
        }
        public void ProcessAfterOfferWall()
        {
            if (General.IsRewarded)
            {
                // The offer wall credits the General.AdReward amount to the balance before saving.
                Player.MySkillPurchaseCount += General.AdReward;
                Settings.SaveSettings();
            }
            AnimatePowerGemIncrease();
            EnableDisableIAPButtons(true);
            General.AdPlayer = null;
            General.IsRewarded = false;
        }
        /// <summary>
        /// Spawns 2 + CCRandom.Next(3) sparkles around the gem icon that fly into it one after
        /// another, pulsing the icon as each arrives, and then plays the cheer sound.
        /// </summary>
        private void AnimatePowerGemIncrease()
        {
            var tempFX = 2 + CCRandom.Next(3);
            bool tempTextUpdated = false;
            CCPoint tempPowerIconPosition = MyShopPowerGemIcon.Position;
            List<CCFiniteTimeAction> tempActionList = new List<CCFiniteTimeAction>();
            // The loop counts down, so the first sparkle created waits longest. Example with 3:
            // delays are 3d, 2d and d, where d is one sparkle animation's duration.
            for (; tempFX > 0; tempFX--)
            {
                CCSprite tempMagicSparkle = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Sparkle_0.png"));
                tempMagicSparkle.AnchorPoint = new CCPoint(0.5f, 0.5f);
                tempMagicSparkle.Visible = false;
                // Each start point is random within one SizeConstant of the icon on each axis.
                tempMagicSparkle.Position = new CCPoint(tempPowerIconPosition.X - General.SizeConstant + CCRandom.Next((int)General.SizeConstant * 2),
                                                        tempPowerIconPosition.Y - General.SizeConstant + CCRandom.Next((int)General.SizeConstant * 2));
                AddChild(tempMagicSparkle);
                tempActionList.Clear();
                CCAnimate tempAnimation = General.CreateAnimation("Sparkle", 0.025f, 0, 7);
                tempActionList.Add(new CCDelayTime(tempAnimation.Duration * tempFX));
                tempActionList.Add(new CCShow());
                // The sparkle plays its frames while easing into the icon over the same duration.
                tempActionList.Add(new CCSpawn(tempAnimation, new CNEaseSineIn(new CCMoveTo(tempAnimation.Duration, tempPowerIconPosition))));
                // Only the first sparkle, which lands last, carries the label refresh, so the new
                // balance appears as the final sparkle arrives.
                if (!tempTextUpdated)
                {
                    tempActionList.Add(new CCCallFunc(UpdatePowerGemCountLabel));
                    tempTextUpdated = true;
                }
                // Each sparkle removes itself at the end, so repeated rewards leave no extra
                // nodes.
                tempActionList.Add(new CCRemoveSelf());
                tempMagicSparkle.RunAction(new CCSequence(tempActionList.ToArray()));
                // The icon pulse waits tempFX+1 durations, which is when this sparkle finishes its
                // flight. It jumps to scale 1.5 and eases back to 1 over 0.2 s.
                var tempDelay = new CCDelayTime(tempAnimation.Duration * (tempFX + 1));
                var tempScaleUp = new CCScaleTo(0, 1.5f);
                var tempScaleDown = new CCScaleTo(0.2f, 1);
                MyShopPowerGemIcon.RunAction(new CCSequence(tempDelay, tempScaleUp, tempScaleDown));
            }
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("MiniGameCheer");
            }
        }

        /// <summary>
        /// Slides the page layer so the current page sits at the left edge. Example: screen width
        /// 480 and page 2 give a target x of −480.
        /// </summary>
        private void UpdateNavigation()
        {
            CNEaseSineOut tempMove = new CNEaseSineOut(new CCMoveTo(0.5f, new CCPoint(-1 * (General.ScreenSize.Width / 2) * MyCurrentShopPageNo, 0)));
            MyShopMenuBackgroundLayer.RunAction(tempMove);
            // With 5 pages, the right arrow shows at pages 0 and 2 and hides at 4, while the left
            // arrow shows at 2 and 4.
            MyMobileShopLeftMenu.Visible = MyCurrentShopPageNo > 0;
            MyMobileShopRightMenu.Visible = MyCurrentShopPageNo + MyShopMenuPerPageCount < MyShopPageCount;
        }

        private void ShopBackClicked(CCMenuItem item)
        {
            // Taps are ignored while the back item is still flying, so the exit cannot start
            // during the entry animation.
            if (item.NumberOfRunningActions() == 0)
            {
                if (Settings.PlaySound)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
                }
                Player.HideShopUI();
                // Stops the self-rescheduling shopkeeper loop. PrepareShopEntry starts it again on
                // the next visit.
                MyShopKeeperSprite.StopAllActions();
                AnimateBackMenu(false);
            }
        }
        /// <summary>
        /// Restore uses the same lock as buying and also disables the restore item.
        /// ProcessRestoreResult undoes both.
        /// </summary>
        private void ShopRestoreClicked(CCMenuItem item)
        {
            if (Settings.PlaySound)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
            }
            MyIAPFadeLayer.Visible = true;
            item.Enabled = false;
            EnableDisableIAPButtons(false);
            IAPManager.Instance.Player = Player;
            IAPManager.Instance.RestorePurchases(true);
        }
        /// <summary>
        /// Readies the shop each time it is shown. It refreshes buttons and prices first, then lays
        /// out the header, restarts the shopkeeper, resets paging and flies in the back item.
        /// </summary>
        public void PrepareShopEntry()
        {
            UpdatePlusMinusButtons();
            // For each listed store product, the IAP label with the same id shows the gem amount
            // above the price digits and currency code. Unlisted products keep the Price attribute
            // from the layout.
            foreach (InAppBillingProduct tempProduct in IAPManager.Instance.Products)
            {
                foreach (CCLabelBMFont IAPLabel in MyIAPLabels)
                {
                    if ((string)IAPLabel.UserData == tempProduct.ProductId)
                    {
                        IAPLabel.SetString((string)IAPLabel.UserObject + "\n" + ConvertToPriceOnly(tempProduct.LocalizedPrice) + " " + tempProduct.CurrencyCode, true);
                        break;
                    }
                }
            }
            // Each special button follows its own availability instead of simply being enabled.
            MyRemoveAdsButton.Enabled = !Settings.RemoveAds;
            MyVideoOfferButton.Enabled = AdManager.Instance.HasRewardedVideo;
            MyOfferWallButton.Enabled = AdManager.Instance.HasOfferwall;
            UpdatePowerGemCountLabel();
            // Restore positions depend on the header label's final y, so this follows
            // UpdatePowerGemCountLabel. The label sits left of the right arrow, the button sits
            // left of the label with a 5-unit gap, and then the label is lowered to the button's
            // centre.
            MyShopRestoreLabel.Position = new CCPoint(MyMobileShopRightMenuItem.PositionX - MyMobileShopRightMenuItem.ContentSize.Width, MyShopPowerGemCountLabel.PositionY);
            MyMobileShopRestoreMenuItem.Position = new CCPoint(MyShopRestoreLabel.PositionX - MyShopRestoreLabel.ContentSize.Width * MyShopRestoreLabel.Scale - MyMobileShopRestoreMenuItem.ContentSize.Width - 5, 
                                                                MyShopPowerGemCountLabel.PositionY - MyMobileShopRestoreMenuItem.ContentSize.Height / 2 + 4);
            MyShopRestoreLabel.PositionY -= MyMobileShopRestoreMenuItem.ContentSize.Height / 2 - 4;
            // The shopkeeper is reset to frame 0 with the hands flag cleared, so pose and flag
            // agree before the idle loop restarts.
            MyShopKeeperSprite.DisplayFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_ShopKeeper_0.png");
            MyShopKeeperHandsOnDesk = false;
            RunNextShopKeeperAnimation();
            // Returns to the first page without animation. The right arrow shows only when there
            // are more pages than fit on one screen.
            MyCurrentShopPageNo = 0;
            MyShopMenuBackgroundLayer.Position = CCPoint.Zero;
            MyMobileShopLeftMenu.Visible = false;
            MyMobileShopRightMenu.Visible = MyShopPageCount > MyShopMenuPerPageCount;
            AnimateBackMenu(true);
            // Starts Update so CNMenuManager receives ticks while the shop is open.
            ScheduleUpdate();
        }

        /// <summary>
        /// Recomputes every row's buttons, counts and prices from the player's stored and pending
        /// values. It runs after each balance change because all rows spend from one gem balance.
        /// </summary>
        private void UpdatePlusMinusButtons()
        {
            foreach (CCMenuItemSprite tempMinusButton in MyMinusButtons)
            {
                // Minus starts off and is turned on only when its row has pending purchases.
                tempMinusButton.Enabled = false;
                var tempPlusButton = ((CCMenuItemSprite)tempMinusButton.UserObject);
                // Count rows carry a label in the plus button's UserData, while progress rows
                // carry their layer.
                if (tempPlusButton.UserData is CCLabelBMFont)
                {
                    var tempCountLabel = (CCLabelBMFont)tempPlusButton.UserData;
                    if ((ShopItemTypes)tempCountLabel.UserData == ShopItemTypes.MagicItem)
                    {
                        // Magic costs 50 and is capped at stored level 4. The red font marks that
                        // cap.
                        tempPlusButton.Enabled = Player.GetPlayerSpecialAttackLevel() < 4 && (Player.MySkillPurchaseCount < 50 ? false : true);
                        if (Player.GetPlayerSpecialAttackLevel() == 4)
                        {
                            tempCountLabel.FntFile = "InGameNameRedFont.fnt";
                        }
                    }
                    else
                    {
                        // Throw items need 100 gems and lives need 250. The default font is
                        // restored here.
                        tempPlusButton.Enabled = Player.MySkillPurchaseCount >= (((ShopItemTypes)tempCountLabel.UserData == ShopItemTypes.LifeItem) ? 250 : 100);
                        tempCountLabel.FntFile = "InGameNameFont.fnt";
                    }
                    // The count label shows stored plus pending amounts, and minus is enabled when
                    // anything is pending.
                    switch ((ShopItemTypes)tempCountLabel.UserData)
                    {
                        case ShopItemTypes.ThrowItem:
                            tempCountLabel.Text = (Player.GetPlayerThrowItemCount() + Player.MyTempThrownItemCount).ToString();
                            if (Player.MyTempThrownItemCount > 0)
                            {
                                tempMinusButton.Enabled = true;
                            }
                            break;
                        case ShopItemTypes.MagicItem:
                            tempCountLabel.Text = (Player.GetPlayerSpecialAttackLevel() + Player.MyTempSpecialAttackCount).ToString();
                            if (Player.MyTempSpecialAttackCount > 0)
                            {
                                tempMinusButton.Enabled = true;
                            }
                            break;
                        case ShopItemTypes.LifeItem:
                            tempCountLabel.Text = (Player.GetPlayerLifeCount() + Player.MyTempLifeCount).ToString();
                            if (Player.MyTempLifeCount > 0)
                            {
                                tempMinusButton.Enabled = true;
                            }
                            break;
                    }
                }
                else
                {
                    var tempProgressLayer = ((CCLayer)tempPlusButton.UserData);
                    // Plus needs a total below 10 and a balance of at least the next level's
                    // price. Example: owned 4, pending 1 costs 100, so a balance of 100 enables
                    // plus and 99 disables it.
                    tempPlusButton.Enabled = Player.MyPlayerAbilities[(PlayerAbilities)tempProgressLayer.Tag] + Player.MyTempPlayerAbilities[(PlayerAbilities)tempProgressLayer.Tag] < 10 &&
                                        ((Player.MySkillPurchaseCount < MyAbilityPrices[Player.MyPlayerAbilities[(PlayerAbilities)tempProgressLayer.Tag] + Player.MyTempPlayerAbilities[(PlayerAbilities)tempProgressLayer.Tag]]) ? false : true);
                    tempMinusButton.Enabled = Player.MyTempPlayerAbilities[(PlayerAbilities)tempProgressLayer.Tag] > 0;
                    var tempCountLabel = MyGemCountLabels[tempProgressLayer.Tag];
                    var tempGemIcon = (CCSprite)tempCountLabel.UserData;
                    // The price label and icon show only while another level can be bought. The
                    // label is re-aligned left of the icon because its width changes with the
                    // price text.
                    if (Player.MyPlayerAbilities[(PlayerAbilities)tempProgressLayer.Tag] + Player.MyTempPlayerAbilities[(PlayerAbilities)tempProgressLayer.Tag] < 10)
                    {
                        tempCountLabel.Visible = true;
                        tempGemIcon.Visible = true;
                        tempCountLabel.SetString(MyAbilityPrices[Player.MyPlayerAbilities[(PlayerAbilities)tempProgressLayer.Tag] + Player.MyTempPlayerAbilities[(PlayerAbilities)tempProgressLayer.Tag]].ToString());
                        tempCountLabel.PositionX = tempGemIcon.PositionX - tempGemIcon.ContentSize.Width * tempGemIcon.Scale;
                    }
                    else
                    {
                        tempCountLabel.Visible = false;
                        tempGemIcon.Visible = false;
                    }
                    // Segment colours are refreshed with the buttons.
                    UpdateShopProgressItem(tempProgressLayer);
                }
            }
        }
        /// <summary>
        /// Writes the balance into the header and centres it near the top of the background. The
        /// gem icon is then placed left of the label with a 5-unit gap and raised by 2.
        /// </summary>
        private void UpdatePowerGemCountLabel()
        {
            MyShopPowerGemCountLabel.SetString(Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", Player.MySkillPurchaseCount.ToString()), true);
            MyShopPowerGemCountLabel.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width / 2 + MyShopPowerGemIcon.ContentSize.Width / 2,
                MyShopBackgroundSprite.ContentSize.Height - General.MobileButtonSpace);
            MyShopPowerGemIcon.Position = new CCPoint(MyShopPowerGemCountLabel.PositionX -
                MyShopPowerGemCountLabel.ContentSize.Width / 2 - MyShopPowerGemIcon.ContentSize.Width - 5, MyShopPowerGemCountLabel.PositionY + 2) - MyShopPowerGemIcon.ContentSize / 2;
        }
        /// <summary>
        /// Plays one random idle shopkeeper animation, waits, and calls itself again through
        /// CCCallFunc. This loops until StopAllActions in ShopBackClicked.
        /// </summary>
        private void RunNextShopKeeperAnimation()
        {
            CCFiniteTimeAction tempAction = null;
            double tempTimeOut = 0;
            int tempRandom = CCRandom.Next(100);

            if (!MyShopKeeperHandsOnDesk)
            {
                // Hands off the desk: a roll above 85 plays the hands animation and sets the flag,
                // above 65 a head nod, and otherwise a blink.
                if (tempRandom > 85)
                {
                    tempAction = MyShopKeeperHandsAnimation1;
                    // The pauses after the animation are 1 s plus up to 2 s for hands, up to 5 s
                    // for a nod, and up to 3 s for a blink.
                    tempTimeOut = 1 + CCRandom.NextDouble() * 2;
                    MyShopKeeperHandsOnDesk = true;
                }
                else if (tempRandom > 65)
                {
                    tempAction = MyShopKeeperHeadNodgeAnimation1;
                    tempTimeOut = 1 + CCRandom.NextDouble() * 5;
                }
                else
                {
                    tempAction = MyShopKeeperEyeBlinkAnimation1;
                    tempTimeOut = 1 + CCRandom.NextDouble() * 3;
                }
            }
            else
            {
                // Hands on the desk: a roll above 85 lifts the hands and clears the flag, and the
                // nod threshold is 60 here.
                if (tempRandom > 85)
                {
                    tempAction = MyShopKeeperHandsAnimation2;
                    tempTimeOut = 1 + CCRandom.NextDouble() * 2;
                    MyShopKeeperHandsOnDesk = false;
                }
                else if (tempRandom > 60)
                {
                    tempAction = MyShopKeeperHeadNodgeAnimation2;
                    tempTimeOut = 1 + CCRandom.NextDouble() * 5;
                }
                else
                {
                    tempAction = MyShopKeeperEyeBlinkAnimation2;
                    tempTimeOut = 1 + CCRandom.NextDouble() * 3;
                }
            }
            CCDelayTime tempDelay = new CCDelayTime((float)tempTimeOut);
            CCCallFunc tempCall = new CCCallFunc(RunNextShopKeeperAnimation);
            // The shared actions built in the constructor are reused in each sequence.
            MyShopKeeperSprite.RunAction(new CCSequence(tempAction, tempDelay, tempCall));
        }
        /// <summary>
        /// Colours the ten segments: owned levels filled, pending levels selected, the rest greyed.
        /// Example: owned 3, pending 2 gives segments 1–3 filled, 4–5 selected and 6–10 greyed.
        /// </summary>
        private void UpdateShopProgressItem(CCLayer progressLayer)
        {
            PlayerAbilities tempAbility = (PlayerAbilities)progressLayer.Tag;
            int tempProgress = Player.MyPlayerAbilities[tempAbility];
            int tempTempProgress = Player.MyTempPlayerAbilities[tempAbility];
            CCSpriteFrame tempOffSprite = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_AttributeSection_GreyedOut.png");
            CCSpriteFrame tempOnSprite = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_AttributeSection_Filled.png");
            CCSpriteFrame tempTempOnSprite = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Mobile_Store_AttributeSection_Selected.png");
            for (int i = 1; i <= 10; i++)
            {
                CCSprite tempProgressSprite = (CCSprite)progressLayer.GetChildByTag(i);
                if (i <= tempProgress)
                {
                    tempProgressSprite.DisplayFrame = tempOnSprite;
                }
                else if (i <= tempProgress + tempTempProgress)
                {
                    tempProgressSprite.DisplayFrame = tempTempOnSprite;
                }
                else
                {
                    tempProgressSprite.DisplayFrame = tempOffSprite;
                }
            }
        }
        /// <summary>
        /// Applies one plus or minus tap on a count row. The add flag decides which of the tapped
        /// item and its partner is plus and which is minus.
        /// </summary>
        private void UpdateShopCountItem(CCMenuItem item, bool add)
        {
            CCMenuItemSprite tempPlusButton = add ? (CCMenuItemSprite)item : (CCMenuItemSprite)item.UserObject;
            CCMenuItemSprite tempMinusButton = !add ? (CCMenuItemSprite)item : (CCMenuItemSprite)item.UserObject;
            // Both buttons are turned off first, and each branch turns on only what applies.
            tempPlusButton.Enabled = false;
            tempMinusButton.Enabled = false;
            ShopItemTypes tempShopItemType = (ShopItemTypes)item.Tag;
            switch (tempShopItemType)
            {
                case ShopItemTypes.ThrowItem:
                    // Throw items: 100 gems buy 50 pending items, and minus refunds only while
                    // items are pending.
                    if (add && Player.MySkillPurchaseCount >= 100)
                    {
                        Player.MyTempThrownItemCount += 50;
                        Player.MySkillPurchaseCount -= 100;
                    }
                    else if (!add && Player.MyTempThrownItemCount > 0)
                    {
                        Player.MyTempThrownItemCount -= 50;
                        Player.MySkillPurchaseCount += 100;
                    }
                    CCLabelBMFont tempCountLabel = (CCLabelBMFont)item.UserData;
                    MyShopPowerGemCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", Player.MySkillPurchaseCount.ToString());
                    tempCountLabel.Text = (Player.GetPlayerThrowItemCount() + Player.MyTempThrownItemCount).ToString();
                    tempPlusButton.Enabled = Player.MySkillPurchaseCount > 100;
                    // A yellow font marks a pending change, and the default font means none.
                    if (Player.MyTempThrownItemCount == 0)
                    {
                        tempCountLabel.FntFile = "InGameNameFont.fnt";
                    }
                    else
                    {
                        tempCountLabel.FntFile = "InGameNameYellowFont.fnt";
                        tempMinusButton.Enabled = true;
                    }
                    tempCountLabel.IsAntialiased = false;
                    break;
                case ShopItemTypes.MagicItem:
                    // Magic: 50 gems per level, refused when stored plus pending would pass 4.
                    if (add && Player.MySkillPurchaseCount >= 50 &&
                        Player.GetPlayerSpecialAttackLevel() + Player.MyTempSpecialAttackCount < 4)
                    {
                        Player.MyTempSpecialAttackCount++;
                        Player.MySkillPurchaseCount -= 50;
                    }
                    else if (!add && Player.MyTempSpecialAttackCount > 0)
                    {
                        Player.MyTempSpecialAttackCount--;
                        Player.MySkillPurchaseCount += 50;
                    }
                    CCLabelBMFont tempMagicCountLabel = (CCLabelBMFont)item.UserData;
                    MyShopPowerGemCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", Player.MySkillPurchaseCount.ToString());
                    tempMagicCountLabel.Text = (Player.GetPlayerSpecialAttackLevel() + Player.MyTempSpecialAttackCount).ToString();
                    tempPlusButton.Enabled = Player.MySkillPurchaseCount >= 50;
                    if (Player.MyTempSpecialAttackCount == 0)
                    {
                        tempMagicCountLabel.FntFile = "InGameNameFont.fnt";
                    }
                    else if (Player.GetPlayerSpecialAttackLevel() + Player.MyTempSpecialAttackCount == 4)
                    {
                        tempMagicCountLabel.FntFile = "InGameNameRedFont.fnt";
                        tempPlusButton.Enabled = false;
                        tempMinusButton.Enabled = true;
                    }
                    else
                    {
                        tempMagicCountLabel.FntFile = "InGameNameYellowFont.fnt";
                        tempMinusButton.Enabled = true;
                    }
                    tempMagicCountLabel.IsAntialiased = false;
                    break;
                case ShopItemTypes.LifeItem:
                    // Lives: 250 gems each, refunded one at a time.
                    if (add && Player.MySkillPurchaseCount >= 250)
                    {
                        Player.MyTempLifeCount++;
                        Player.MySkillPurchaseCount -= 250;
                    }
                    else if (!add && Player.MyTempLifeCount > 0)
                    {
                        Player.MyTempLifeCount--;
                        Player.MySkillPurchaseCount += 250;
                    }
                    CCLabelBMFont tempLifeCountLabel = (CCLabelBMFont)item.UserData;
                    MyShopPowerGemCountLabel.Text = Translation.Sentences[SentenceDefinitions.PowerCountLeft].ToUpperInvariant().Replace("İ", "I").Replace("#", Player.MySkillPurchaseCount.ToString());
                    tempLifeCountLabel.Text = (Player.GetPlayerLifeCount() + Player.MyTempLifeCount).ToString();
                    tempPlusButton.Enabled = Player.MySkillPurchaseCount >= 250;
                    if (Player.MyTempLifeCount == 0)
                    {
                        tempLifeCountLabel.FntFile = "InGameNameFont.fnt";
                    }
                    else
                    {
                        tempLifeCountLabel.FntFile = "InGameNameYellowFont.fnt";
                        tempMinusButton.Enabled = true;
                    }
                    tempLifeCountLabel.IsAntialiased = false;
                    break;
            }
        }
        /// <summary>
        /// Applies the result of an IAP flow when it ends.
        /// </summary>
        public void ProcessPurchaseResult()
        {
            if (IAPManager.Instance.Purchased)
            {
                // The remove-ads product sets the flag and disables its button.
                if (IAPManager.Instance.ProductId == "iap_clnnremoveads")
                {
                    Settings.RemoveAds = true;
                    MyRemoveAdsButton.Enabled = false;
                }
                else
                {
                    // For gem packs, the matching label's Value is parsed and credited to
                    // ExtraPowerGems and to the balance. Convert.ToInt32 throws if Value is not an
                    // integer.
                    int tempReward = 0;
                    foreach (CCLabelBMFont tempLabel in MyIAPLabels)
                    {
                        if ((string)tempLabel.UserData == IAPManager.Instance.ProductId)
                        {
                            tempReward = Convert.ToInt32(tempLabel.UserObject);
                            Settings.ExtraPowerGems += tempReward;
                            Player.MySkillPurchaseCount += tempReward;
                            AnimatePowerGemIncrease();
                        }
                    }
                }
                // Settings are saved only after a purchase, while the overlay and buttons are
                // unlocked in every case.
                Settings.SaveSettings();
            }
            MyIAPFadeLayer.Visible = false;
            EnableDisableIAPButtons(true);
        }

        /// <summary>
        /// Shows a restore message through Task.Run. Once it is dismissed, the overlay is removed
        /// and the restore and IAP buttons are unlocked.
        /// </summary>
        public void ProcessRestoreResult()
        {
            Task.Run(async () =>
            {
                await MessageBox.Show(Translation.Sentences[SentenceDefinitions.Restore], Translation.Sentences[SentenceDefinitions.PurchasesRestored], new[] { General.ToTitleCase(Translation.Sentences[SentenceDefinitions.Ok], false) });
                MyIAPFadeLayer.Visible = false;
                MyMobileShopRestoreMenuItem.Enabled = true;
                EnableDisableIAPButtons(true);
            });
        }

        /// <summary>
        /// Disabling turns off every IAP button plus the back and arrow items. Enabling sets the
        /// video, offer-wall and remove-ads buttons from their availability instead of true.
        /// </summary>
        private void EnableDisableIAPButtons(bool enabled)
        {
            foreach (CCMenuItemSprite tempItem in MyIAPButtons)
            {
                if (tempItem == MyVideoOfferButton && enabled)
                {
                    tempItem.Enabled = AdManager.Instance.HasRewardedVideo;
                }
                else if (tempItem == MyOfferWallButton && enabled)
                {
                    tempItem.Enabled = AdManager.Instance.HasOfferwall;
                }
                else if (tempItem == MyRemoveAdsButton && enabled)
                {
                    tempItem.Enabled = !Settings.RemoveAds;
                }
                else
                {
                    tempItem.Enabled = enabled;
                }
            }
            MyMobileShopBackMenuItem.Enabled = enabled;
            MyMobileShopRightMenuItem.Enabled = enabled;
            MyMobileShopLeftMenuItem.Enabled = enabled;
        }
        /// <summary>
        /// Clears CNMenuManager, and on entry resets the back item and registers it as both current
        /// and back item. It then flies the item in from below or out downward.
        /// </summary>
        private void AnimateBackMenu(bool entry)
        {
            CNMenuManager.Clear();
            if (entry)
            {
                MyMobileShopBackMenuItem.Position = new CCPoint(MyShopBackgroundSprite.ContentSize.Width / 2, General.MobileButtonSpace + MyMobileShopBackMenuItem.ContentSize.Height / 2);
                CNMenuManager.CurrentItem = new CNMenuManagerMenuItem(MyMobileShopBackMenuItem, null, null, null, null);
                CNMenuManager.BackItem = new CNMenuManagerMenuItem(MyMobileShopBackMenuItem, null, null, null, null);
            }
            AnimateMobileMenuItem(MyMobileShopBackMenuItem, ItemDirections.Down, entry);
        }
        /// <summary>
        /// Moves a node one screen length along the chosen axis while it spins 360°. On entry the
        /// node is first shifted off-screen in that direction and then moved back; on exit it moves
        /// away toward that direction. Directions without a case get zero movement.
        /// </summary>
        private void AnimateMobileMenuItem(CCNode item, ItemDirections entryDirection, bool entry, float delay = 0, float duration = 0.5f)
        {
            CCPoint tempMovement = CCPoint.Zero;
            switch (entryDirection)
            {
                case ItemDirections.Left:
                    if (entry)
                    {
                        item.PositionX -= General.ScreenSize.Width;
                        tempMovement = new CCPoint(General.ScreenSize.Width, 0);
                    }
                    else
                    {
                        tempMovement = new CCPoint(-General.ScreenSize.Width, 0);
                    }
                    break;
                case ItemDirections.Right:
                    if (entry)
                    {
                        item.PositionX += General.ScreenSize.Width;
                        tempMovement = new CCPoint(-General.ScreenSize.Width, 0);
                    }
                    else
                    {
                        tempMovement = new CCPoint(General.ScreenSize.Width, 0);
                    }
                    break;
                case ItemDirections.Up:
                    if (entry)
                    {
                        item.PositionY += General.ScreenSize.Height;
                        tempMovement = new CCPoint(0, -General.ScreenSize.Height);
                    }
                    else
                    {
                        tempMovement = new CCPoint(0, General.ScreenSize.Height);
                    }
                    break;
                case ItemDirections.Down:
                    if (entry)
                    {
                        item.PositionY -= General.ScreenSize.Height;
                        tempMovement = new CCPoint(0, General.ScreenSize.Height);
                    }
                    else
                    {
                        tempMovement = new CCPoint(0, -General.ScreenSize.Height);
                    }
                    break;
            }
            // The sequence is the delay, the throw sound and then move plus spin, easing out on
            // entry and easing in on exit.
            var tempActionList = new List<CCFiniteTimeAction>();
            tempActionList.Add(new CCDelayTime(delay));
            tempActionList.Add(new CNPlaySound("ShurikenThrow", Settings.PlaySound, 0.25f));
            if (entry)
            {
                tempActionList.Add(new CCSpawn(new CNEaseSineOut(new CCMoveBy(duration, tempMovement)), new CNEaseSineOut(new CCRotateBy(duration, 360))));
            }
            else
            {
                tempActionList.Add(new CCSpawn(new CNEaseSineIn(new CCMoveBy(duration, tempMovement)), new CNEaseSineIn(new CCRotateBy(duration, 360))));
            }
            item.RunAction(new CCSequence(tempActionList.ToArray()));
            // ToArray copied the actions, so clearing the list leaves the running sequence
            // unaffected.
            tempActionList.Clear();
        }
        /// <summary>
        /// Keeps only digits, commas and periods. Example: "$1.99" becomes "1.99". Input without
        /// such characters gives an empty string.
        /// </summary>
        private string ConvertToPriceOnly(string price)
        {
            var tempChars = "0123456789,.";
            string tempValue = string.Empty;
            foreach (char tempChar in price)
            {
                if (tempChars.Contains(tempChar))
                {
                    tempValue += tempChar;
                }
            }
            return tempValue;
        }
        /// <summary>
        /// After the base cleanup, empties the row lists and the price-label dictionary built by
        /// InitStoreUI.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            MyMinusButtons.Clear();
            MyIAPLabels.Clear();
            MyIAPButtons.Clear();
            MyGemCountLabels.Clear();
        }
    }
}
