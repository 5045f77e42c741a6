/*
 * Static menu navigator that turns gamepad, on-screen virtual gamepad or keyboard input into focus
 * moves and activations over a set of cocos2d menu items. Callers register wrappers in MenuItems
 * keyed by their CCMenuItem, set CurrentItem (and optionally CurrentItemTwo, CurrentItemThree and
 * BackItem), then call Update once per frame. Update compares the device state with the one saved
 * on the previous call, so each press or release counts once. It then follows the focused item's
 * Left/Right/Top/Bottom neighbour through MenuItems and activates an item when a button or key is
 * released. Clear drops all focus and empties the map.
 */
using System;
using System.Collections.Generic;

using Cocos2D;
using CocosDenshion;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SyteVik
{
    public static class CNMenuManager
    {
        /// <summary>
        /// Neighbour links on each wrapper are stored as CCMenuItem and resolved through this map,
        /// so every item used as a neighbour must be registered here or the indexer in Update
        /// throws KeyNotFoundException.
        /// </summary>
        private static Dictionary<CCMenuItem, CNMenuManagerMenuItem> PMenuItems;
        /// <summary>
        /// The focused item: the only one that directional input moves away from and that the
        /// primary selection activates.
        /// </summary>
        private static CNMenuManagerMenuItem PCurrentItem;
        private static CNMenuManagerMenuItem PBackItem;

        /// <summary>
        /// Extra items activated by their own button releases (X and Y on a physical pad) whatever
        /// the focus is; null turns that button off.
        /// </summary>
        private static CNMenuManagerMenuItem PCurrentItemTwo;
        private static CNMenuManagerMenuItem PCurrentItemThree;

        /// <summary>
        /// The previous call's pad state; presses and releases are detected by comparing against
        /// it.
        /// </summary>
        private static GamePadState MyLastGamePadState;
        /// <summary>
        /// Seconds left before a full thumbstick deflection counts as a move. The CurrentItem
        /// setter resets it to 0.5, so a held stick steps once every half second, while centring
        /// the stick zeroes it and lets the next push move at once.
        /// </summary>
        private static double MyThumbStickCounter;
        private static Array MyPlayerIndexes;
        private static KeyboardState MyLastKeyboardState;

        /// <summary>
        /// Per-call input flags written by the input branch of Update and read by the navigation
        /// and activation steps of the same call.
        /// </summary>
        private static bool MyLeftDirection;
        private static bool MyRightDirection;
        private static bool MyUpDirection;
        private static bool MyDownDirection;
        private static bool MySelection;
        private static bool MySelectionTwo;
        private static bool MySelectionThree;

        private static bool MyBack;

        public static Dictionary<CCMenuItem, CNMenuManagerMenuItem> MenuItems
        {
            get
            {
                return PMenuItems;
            }
        }
        /// <summary>
        /// On non-mobile builds the setter swaps the previous item to the deselected bitmap font
        /// and the new item to the selected one. This assumes every wrapper's MenuItem is a
        /// CCMenuItemLabel whose Label is a CCLabelBMFont, otherwise the cast throws.
        /// </summary>
        public static CNMenuManagerMenuItem CurrentItem
        {
            get
            {
                return PCurrentItem;
            }
            set
            {
                if (!General.IsMobileGame)
                {
                    if (PCurrentItem != null)
                    {
                        ((CCLabelBMFont)((CCMenuItemLabel)PCurrentItem.MenuItem).Label).FntFile = "MenuDeSelectedFont" + Translation.FileExtension;
                        ((CCLabelBMFont)((CCMenuItemLabel)PCurrentItem.MenuItem).Label).IsAntialiased = false;
                    }
                }

                PCurrentItem = value;
                // Every focus change, including null, restarts the half-second thumbstick delay.
                MyThumbStickCounter = 0.5;

                if (!General.IsMobileGame)
                {
                    if (PCurrentItem != null)
                    {
                        ((CCLabelBMFont)((CCMenuItemLabel)PCurrentItem.MenuItem).Label).FntFile = "MenuSelectedFont" + Translation.FileExtension;
                        ((CCLabelBMFont)((CCMenuItemLabel)PCurrentItem.MenuItem).Label).IsAntialiased = false;
                    }
                }
            }
        }
        public static CNMenuManagerMenuItem CurrentItemTwo
        {
            get
            {
                return PCurrentItemTwo;
            }
            set
            {
                PCurrentItemTwo = value;
            }
        }
        public static CNMenuManagerMenuItem CurrentItemThree
        {
            get
            {
                return PCurrentItemThree;
            }
            set
            {
                PCurrentItemThree = value;
            }
        }
        public static CNMenuManagerMenuItem BackItem
        {
            get
            {
                return PBackItem;
            }
            set
            {
                PBackItem = value;
            }
        }
        /// <summary>
        /// When true, the next selection or back release is swallowed and the flag cleared instead
        /// of activating anything; exactly one release is consumed.
        /// </summary>
        public static bool IgnoreNextButtonUp { get; set; }
        public static MenuInputTypes InputType { get; set; }
        public static PlayerIndex GamePadIndex { get; set; }
        /// <summary>
        /// Written only by the GamePad branch of Update: true while the pad at GamePadIndex reports
        /// disconnected.
        /// </summary>
        public static bool InputDisconnected { get; set; }

        static CNMenuManager()
        {
            PMenuItems = new Dictionary<CCMenuItem, CNMenuManagerMenuItem>();
            PCurrentItem = null;
            PBackItem = null;
            PCurrentItemTwo = null;
            PCurrentItemThree = null;

            // Neutral starting state with nothing held, so the first Update cannot read a release.
            MyLastGamePadState = new GamePadState(new GamePadThumbSticks(), new GamePadTriggers(), new GamePadButtons(), new GamePadDPad());
            MyThumbStickCounter = 0.5;
            MyPlayerIndexes = Enum.GetValues(typeof(PlayerIndex));
            MyLastKeyboardState = new KeyboardState();

            MyLeftDirection = false;
            MyRightDirection = false;
            MyUpDirection = false;
            MyDownDirection = false;
            MySelection = false;
            MySelectionTwo = false;
            MySelectionThree = false;

            MyBack = false;

            IgnoreNextButtonUp = false;
            InputType = MenuInputTypes.GamePad;
            GamePadIndex = PlayerIndex.One;
            InputDisconnected = false;

            // Loads both effects up front so Update's navigation and selection sounds play from
            // the cache.
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("SwordSwing2");
            CCSimpleAudioEngine.SharedEngine.PreloadEffect("ShurikenHit");
        }
        public static void Update(float time)
        {
            // While nothing is focused all input is ignored and the saved states are not
            // refreshed, so the first call after focus is set compares against whatever state was
            // stored last.
            if (PCurrentItem != null)
            {
                if (CNMenuManager.InputType == MenuInputTypes.GamePad)
                {
                    GamePadState myGamePadState;
                    if (General.IsGamePadConnected(CNMenuManager.GamePadIndex) == true)
                    {
                        myGamePadState = GamePad.GetState(CNMenuManager.GamePadIndex);

                        // Countdown only while the stick is deflected. Example: with 0.5 left and
                        // frames of 0.1 s, a held stick reaches 0 on the fifth frame, moves focus,
                        // and the setter restores 0.5.
                        if (MyThumbStickCounter > 0)
                        {
                            if (myGamePadState.ThumbSticks.Left.X != 0 || myGamePadState.ThumbSticks.Left.Y != 0)
                            {
                                MyThumbStickCounter -= time;
                                if (MyThumbStickCounter < 0)
                                {
                                    MyThumbStickCounter = 0;
                                }
                            }
                            else
                            {
                                MyThumbStickCounter = 0;
                            }
                        }

                        // D-pad directions fire only on the frame a button goes from released to
                        // pressed. The physical stick fires only when an axis is exactly at ±1 and
                        // the delay has run out.
                        MyLeftDirection = (myGamePadState.DPad.Left == ButtonState.Pressed && myGamePadState.DPad.Left != MyLastGamePadState.DPad.Left)
                            || (myGamePadState.ThumbSticks.Left.X == -1f && MyThumbStickCounter == 0);
                        MyRightDirection = (myGamePadState.DPad.Right == ButtonState.Pressed && myGamePadState.DPad.Right != MyLastGamePadState.DPad.Right)
                            || (myGamePadState.ThumbSticks.Left.X == 1f && MyThumbStickCounter == 0);
                        MyUpDirection = (myGamePadState.DPad.Up == ButtonState.Pressed && myGamePadState.DPad.Up != MyLastGamePadState.DPad.Up)
                            || (myGamePadState.ThumbSticks.Left.Y == 1f && MyThumbStickCounter == 0);
                        MyDownDirection = (myGamePadState.DPad.Down == ButtonState.Pressed && myGamePadState.DPad.Down != MyLastGamePadState.DPad.Down)
                            || (myGamePadState.ThumbSticks.Left.Y == -1f && MyThumbStickCounter == 0);
                        // Selection fires on release, not press. On non-mobile builds an X release
                        // also selects; since it sets MySelectionTwo too, the else-if chain below
                        // lets the primary selection win.
                        MySelection = (MyLastGamePadState.IsButtonDown(Buttons.A) == true && myGamePadState.IsButtonUp(Buttons.A) == true)
                            || (General.IsMobileGame == false && MyLastGamePadState.IsButtonDown(Buttons.X) == true && myGamePadState.IsButtonUp(Buttons.X) == true);
                        MySelectionTwo = (MyLastGamePadState.IsButtonDown(Buttons.X) == true && myGamePadState.IsButtonUp(Buttons.X) == true);
                        MySelectionThree = (MyLastGamePadState.IsButtonDown(Buttons.Y) == true && myGamePadState.IsButtonUp(Buttons.Y) == true);
                        MyBack = (MyLastGamePadState.IsButtonDown(Buttons.B) == true && myGamePadState.IsButtonUp(Buttons.B) == true);

                        InputDisconnected = false;
                    }
                    else
                    {
                        // A disconnected pad clears every flag so nothing moves or activates.
                        MyLeftDirection = false;
                        MyRightDirection = false;
                        MyUpDirection = false;
                        MyDownDirection = false;
                        MySelection = false;
                        MySelectionTwo = false;
                        MySelectionThree = false;
                        MyBack = false;

                        // Stores an empty state so that, on reconnect, buttons already held read
                        // as new presses rather than releases.
                        myGamePadState = new GamePadState();

                        InputDisconnected = true;
                    }

                    MyLastGamePadState = myGamePadState;
                }
                else if (CNMenuManager.InputType == MenuInputTypes.VirtualGamePad)
                {
                    // The on-screen pad uses a 0.5 threshold on each stick axis instead of an
                    // exact ±1, and an X release always counts as selection. MySelectionTwo and
                    // MySelectionThree are not written here.
                    GamePadState myGamePadState = General.VirtualGamePad.GetGamePadState();

                    if (MyThumbStickCounter > 0)
                    {
                        if (myGamePadState.ThumbSticks.Left.X != 0 || myGamePadState.ThumbSticks.Left.Y != 0)
                        {
                            MyThumbStickCounter -= time;
                            if (MyThumbStickCounter < 0)
                            {
                                MyThumbStickCounter = 0;
                            }
                        }
                        else
                        {
                            MyThumbStickCounter = 0;
                        }
                    }

                    MyLeftDirection = (myGamePadState.DPad.Left == ButtonState.Pressed && myGamePadState.DPad.Left != MyLastGamePadState.DPad.Left)
                        || (myGamePadState.ThumbSticks.Left.X <= -0.5f && MyThumbStickCounter == 0);
                    MyRightDirection = (myGamePadState.DPad.Right == ButtonState.Pressed && myGamePadState.DPad.Right != MyLastGamePadState.DPad.Right)
                        || (myGamePadState.ThumbSticks.Left.X >= 0.5f && MyThumbStickCounter == 0);
                    MyUpDirection = (myGamePadState.DPad.Up == ButtonState.Pressed && myGamePadState.DPad.Up != MyLastGamePadState.DPad.Up)
                        || (myGamePadState.ThumbSticks.Left.Y >= 0.5f && MyThumbStickCounter == 0);
                    MyDownDirection = (myGamePadState.DPad.Down == ButtonState.Pressed && myGamePadState.DPad.Down != MyLastGamePadState.DPad.Down)
                        || (myGamePadState.ThumbSticks.Left.Y <= -0.5f && MyThumbStickCounter == 0);
                    MySelection = (MyLastGamePadState.IsButtonDown(Buttons.A) == true && myGamePadState.IsButtonUp(Buttons.A) == true)
                        || (MyLastGamePadState.IsButtonDown(Buttons.X) == true && myGamePadState.IsButtonUp(Buttons.X) == true);
                    MyBack = (MyLastGamePadState.IsButtonDown(Buttons.B) == true && myGamePadState.IsButtonUp(Buttons.B) == true);

                    MyLastGamePadState = myGamePadState;
                }
                else
                {
                    // Directions fire on the frame W/A/S/D or an arrow key goes down, with no
                    // repeat while it is held. Selection fires on release of Space or Enter, and
                    // back fires on release of Backspace.
                    KeyboardState myKeyboardState = Keyboard.GetState();
                    MyLeftDirection = (myKeyboardState.IsKeyDown(Keys.A) == true && MyLastKeyboardState.IsKeyUp(Keys.A) == true)
                        || (myKeyboardState.IsKeyDown(Keys.Left) == true && MyLastKeyboardState.IsKeyUp(Keys.Left) == true);
                    MyRightDirection = (myKeyboardState.IsKeyDown(Keys.D) == true && MyLastKeyboardState.IsKeyUp(Keys.D) == true)
                        || (myKeyboardState.IsKeyDown(Keys.Right) == true && MyLastKeyboardState.IsKeyUp(Keys.Right) == true);
                    MyUpDirection = (myKeyboardState.IsKeyDown(Keys.W) == true && MyLastKeyboardState.IsKeyUp(Keys.W) == true)
                        || (myKeyboardState.IsKeyDown(Keys.Up) == true && MyLastKeyboardState.IsKeyUp(Keys.Up) == true);
                    MyDownDirection = (myKeyboardState.IsKeyDown(Keys.S) == true && MyLastKeyboardState.IsKeyUp(Keys.S) == true)
                        || (myKeyboardState.IsKeyDown(Keys.Down) == true && MyLastKeyboardState.IsKeyUp(Keys.Down) == true);
                    MySelection = (MyLastKeyboardState.IsKeyDown(Keys.Space) == true && myKeyboardState.IsKeyUp(Keys.Space) == true)
                        || (MyLastKeyboardState.IsKeyDown(Keys.Enter) == true && myKeyboardState.IsKeyUp(Keys.Enter) == true);
                    MyBack = (MyLastKeyboardState.IsKeyDown(Keys.Back) == true && myKeyboardState.IsKeyUp(Keys.Back) == true);

                    MyLastKeyboardState = myKeyboardState;
                }

                // At most one move per call, checked left, right, up, down. A direction with no
                // neighbour falls through to the next one that is set. Assigning through
                // CurrentItem instead of the field updates fonts and restarts the stick delay.
                bool playSwingSound = false;
                if (MyLeftDirection == true && PCurrentItem.LeftItem != null)
                {
                    CurrentItem = MenuItems[PCurrentItem.LeftItem];
                    playSwingSound = true;
                }
                else if (MyRightDirection == true && PCurrentItem.RightItem != null)
                {
                    CurrentItem = MenuItems[PCurrentItem.RightItem];
                    playSwingSound = true;
                }
                else if (MyUpDirection == true && PCurrentItem.TopItem != null)
                {
                    CurrentItem = MenuItems[PCurrentItem.TopItem];
                    playSwingSound = true;
                }
                else if (MyDownDirection == true && PCurrentItem.BottomItem != null)
                {
                    CurrentItem = MenuItems[PCurrentItem.BottomItem];
                    playSwingSound = true;
                }
                if (playSwingSound == true && Settings.PlaySound == true)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwing2", false, 0.25f);
                }

                // Activation priority is primary selection, then CurrentItemTwo, CurrentItemThree,
                // then BackItem. Only the first matching release is handled, and
                // IgnoreNextButtonUp is consumed by whichever branch matched.
                bool playSelectSound = false;
                if (MySelection == true)
                {
                    if (IgnoreNextButtonUp == false)
                    {
                        PCurrentItem.MenuItem.Activate();
                        playSelectSound = true;
                    }
                    else
                    {
                        IgnoreNextButtonUp = false;
                    }
                }
                else if (PCurrentItemTwo != null && MySelectionTwo == true)
                {
                    if (IgnoreNextButtonUp == false)
                    {
                        PCurrentItemTwo.MenuItem.Activate();
                        playSelectSound = true;
                    }
                    else
                    {
                        IgnoreNextButtonUp = false;
                    }
                }
                else if (PCurrentItemThree != null && MySelectionThree == true)
                {
                    if (IgnoreNextButtonUp == false)
                    {
                        PCurrentItemThree.MenuItem.Activate();
                        playSelectSound = true;
                    }
                    else
                    {
                        IgnoreNextButtonUp = false;
                    }
                }
                else if (PBackItem != null && MyBack == true)
                {
                    if (IgnoreNextButtonUp == false)
                    {
                        PBackItem.MenuItem.Activate();
                        playSelectSound = true;
                    }
                    else
                    {
                        IgnoreNextButtonUp = false;
                    }
                }
                if (playSelectSound == true && Settings.PlaySound == true)
                {
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("ShurikenHit", false, 0.25f);
                }
            }
        }
        /// <summary>
        /// Goes through the CurrentItem setter so the old item's font reverts to deselected before
        /// focus is dropped; the other fields are cleared directly.
        /// </summary>
        public static void Clear()
        {
            CurrentItem = null;
            PCurrentItemTwo = null;
            PCurrentItemThree = null;
            PBackItem = null;

            PMenuItems.Clear();
        }
    }
}
