/*
 * Holds the shop building on the level, plus plain data classes for a shop menu tree. In that tree
 * each ShopMenu has a layer, its items and a parent, and each item can point to its owning menu
 * and a submenu. The building animates a door, a slam effect and a bouncing arrow as child
 * sprites. ChangeDoorState toggles between the open and closed sequences. CheckPlayerEntries sends
 * qualifying human players through an open door and records them in InPlayers.
 */
namespace SyteVik
{
    using System.Collections.Generic;
    using Cocos2D;
    using CocosDenshion;

    public class ShopMenuItem
    {
        public ShopMenu SubMenu = null;
        public ShopMenu OwnerMenu = null;
        public CCNode MenuItem = null;
        public string Name = string.Empty;
        public CCSpriteFrame SelectionFrame = null;
        public ShopItemTypes ItemType = ShopItemTypes.BigMenu;
    }
    public class ShopMenu
    {
        public ShopMenu ParentMenu = null;
        public CCLayer Layer = new CCLayer();
        public List<ShopMenuItem> Items = new List<ShopMenuItem>();
    }
    public class CNShopSprite : CNItemSpriteBase
    {
        #region Properties
        /// <summary>
        /// Players who have entered. CheckPlayerEntries skips anyone already listed, so a listed
        /// player cannot enter again.
        /// </summary>
        protected List<CNPlayerSprite> PInPlayers;
        public List<CNPlayerSprite> InPlayers
        {
            get
            {
                return this.PInPlayers;
            }
        }
        private CCSprite MyDoorSprite;
        private CCSprite MySlamSprite;
        private CCSprite MyArrowSprite;
        private CCSequence MyDoorOpenAnimation;
        private CCSequence MyDoorCloseAnimation;
        private CCSequence MySlamAnimation;
        private CCRepeatForever MyArrowAnimation;
        public bool IsDoorOpen { get; set; }
        #endregion

        #region Constructors
        public CNShopSprite(CNLevel levelLayer)
            : base(levelLayer)
        {
            this.InitShop();
        }
        #endregion

        #region Methods
        private void InitShop()
        {
            this.InitWithSpriteFrame(
                CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Shop_Composite.png"));

            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0f);
            this.PInPlayers = new List<CNPlayerSprite>();

            this.MyDoorSprite = new CCSprite(
                CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Shop_Door_0.png"));

            this.MyDoorSprite.AnchorPoint = new CCPoint(0.5f, 0f);
            this.MyDoorSprite.Position = new CCPoint(43f, 5f);
            // The door starts hidden, so the opening started by ChangeDoorState at the end of init
            // plays no sound.
            this.MyDoorSprite.Visible = false;
            
            this.AddChild(this.MyDoorSprite);

            this.MySlamSprite = new CCSprite(
                CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Shop_DoorSlam_0.png"));

            this.MySlamSprite.AnchorPoint = new CCPoint(0.5f, 0.5f);
            // The slam and the arrow sit at the door's top edge, at its Y plus its content height.
            // The slam is centred on that point, and the arrow stands on it.
            this.MySlamSprite.Position = new CCPoint(
                this.MyDoorSprite.PositionX,
                this.MyDoorSprite.PositionY + this.MyDoorSprite.ContentSize.Height);

            this.MySlamSprite.Visible = false;

            this.AddChild(this.MySlamSprite);

            this.MyArrowSprite = new CCSprite(
                CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("LocationArrow_0.png"));

            this.MyArrowSprite.AnchorPoint = new CCPoint(0.5f, 0f);
            this.MyArrowSprite.Position = new CCPoint(
                this.MyDoorSprite.PositionX,
                this.MyDoorSprite.PositionY + this.MyDoorSprite.ContentSize.Height);

            this.MyArrowSprite.Visible = false;

            this.AddChild(this.MyArrowSprite);

            this.MySlamAnimation = new CCSequence(
                new CCShow(),
                this.CreateAnimation("Shop_DoorSlam", 0.075f, 0, 2),
                new CCHide());

            // Opening plays the door frames with the index arguments swapped from closing, hides
            // the door, then starts the arrow loop.
            this.MyDoorOpenAnimation = new CCSequence(
                this.CreateAnimation("Shop_Door", 0.075f, 4, 0),
                new CCHide(),
                new CCCallFunc(this.StartArrowAnimation));

            // Closing shows the door before its frames, so the Visible check in
            // RunDoorSlamAnimation passes and the close sound plays.
            this.MyDoorCloseAnimation = new CCSequence(
                new CCShow(),
                this.CreateAnimation("Shop_Door", 0.075f, 0, 4),
                new CCCallFunc(this.RunDoorSlamAnimation));

            // Arrow loop: wait 2 s, appear, play frames, make four jumps of height 4 in place over
            // 2 s, play the frames back, hide, and repeat.
            this.MyArrowAnimation = new CCRepeatForever(
                new CCSequence(
                    new CCDelayTime(2f),
                    new CCShow(),
                    this.CreateAnimation("LocationArrow", 0.075f, 0, 6),
                    new CCJumpBy(2, CCPoint.Zero, 4, 4),
                    this.CreateAnimation("LocationArrow", 0.075f, 6, 0),
                    new CCHide()));

            // IsDoorOpen starts false, so this first toggle opens the door.
            this.ChangeDoorState();
        }

        private void RunDoorSlamAnimation()
        {
            this.MySlamSprite.RunAction(this.MySlamAnimation);

            if (Settings.PlaySound 
                && this.MyDoorSprite.Visible)
            {
                CCSimpleAudioEngine.SharedEngine.PlayEffect("ShopDoorClose");
            }
        }

        private void StartArrowAnimation()
        {
            this.MyArrowSprite.RunAction(this.MyArrowAnimation);
        }

        public void ChangeDoorState()
        {
            // Each call flips the state, so calls alternate between opening and closing.
            this.IsDoorOpen = !this.IsDoorOpen;

            if (this.IsDoorOpen)
            {
                this.MyDoorSprite.RunAction(this.MyDoorOpenAnimation);

                if (Settings.PlaySound
                    && this.MyDoorSprite.Visible)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("ShopDoorOpen");
                }
            }
            else
            {
                this.MyDoorSprite.RunAction(this.MyDoorCloseAnimation);
                // Closing stops and hides the arrow at once, even mid-bounce.
                this.MyArrowSprite.StopAllActions();
                this.MyArrowSprite.Visible = false;
            }
        }

        public void CheckPlayerEntries()
        {
            // Nobody can enter while the door is closed.
            if (!this.IsDoorOpen)
            {
                return;
            }

            for (int i = 0; i < AI.Players.Count; i++)
            {
                CNPlayerSprite player = AI.Players[i];

                if (player.PlayerManager == PlayerManagers.Human)
                {
                    // Only human players with an index up to VirtualGamePadPlayerIndex who are not
                    // already inside qualify.
                    if (player.PlayerIndex <= General.VirtualGamePadPlayerIndex
                        && !this.PInPlayers.Contains(player))
                    {
                        // A player must face one of the three upward directions and stand within
                        // half a SizeConstant of the shop's position.
                        if (player.Direction == ItemDirections.UpLeft
                            || player.Direction == ItemDirections.Up
                            || player.Direction == ItemDirections.UpRight)
                        {
                            if (CCPoint.Distance(player.RealPosition, this.Position) < General.SizeConstant / 2)
                            {
                                if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
                                {
                                    // The on-screen pad is turned off when it is the current menu
                                    // input type, before the player enters.
                                    General.VirtualGamePad.GamePadEnabled = false;
                                }
                                
                                player.EnterToShop(this);
                                this.PInPlayers.Add(player);
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
