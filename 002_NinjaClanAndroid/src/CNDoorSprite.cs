/*
 * A sliding door whose frames are chosen by DoorType. MoveDoor opens or closes it, either as a
 * sound plus frame animation or by snapping straight to the end frame. "Action" commands with an
 * Open or Close value drive it. Double doors use frames 0 to 11 and single doors frames 0 to 9.
 */
using System;
using Cocos2D;
using CocosDenshion;
using System.Globalization;

namespace SyteVik
{
    class CNDoorSprite : CNItemSpriteBase
    {
        // fields
        private CCSequence MyOpenAnimation;
        private CCSequence MyCloseAnimation;
        private CCSpriteFrame MyOpenFrame;
        private CCSpriteFrame MyCloseFrame;

        // properties
        public DoorTypes DoorType { get; set; }
        public bool IsDoorOpen { get; set; }
        /// <summary>
        /// Reports the opening sequence's length, or 0 when there is none, such as after Cleanup.
        /// </summary>
        public float DoorAnimationDuration
        {
            get
            {
                if (this.MyOpenAnimation != null)
                {
                    return this.MyOpenAnimation.Duration;
                }
                return 0;
            }
        }

        // constructor
        public CNDoorSprite(DoorTypes doorType, CNLevel levelLayer) : base(levelLayer)
        {
            DoorType = doorType;
            IsDoorOpen = false;
            InitDoor();
        }
        private void InitDoor()
        {
            // A DoorType not listed below leaves the prefix empty.
            string doorPrefix = string.Empty;
            switch (DoorType)
            {
                case DoorTypes.MansionSingle_Dark:
                    doorPrefix = "SlidingDoor_Dark";
                    break;
                case DoorTypes.MansionDouble_Dark:
                    doorPrefix = "SlidingDoor_Double_Dark";
                    break;
                case DoorTypes.MansionDouble_Exterior:
                    doorPrefix = "SlidingDoor_Double_Exterior";
                    break;
                case DoorTypes.MansionDouble_Light:
                    doorPrefix = "SlidingDoor_Double_Light";
                    break;
                case DoorTypes.MansionSingle_Exterior:
                    doorPrefix = "SlidingDoor_Exterior";
                    break;
                case DoorTypes.MansionSingle_Light:
                    doorPrefix = "SlidingDoor_Light";
                    break;
            }
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(doorPrefix + "_" + "0" + ".png"));
            this.IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0f);

            // animations
            MyOpenAnimation = new CCSequence(new CNPlaySound("MansionDoorOpen", Settings.PlaySound, -1),
                                             CreateAnimation(doorPrefix, 0.075f, 0, ((doorPrefix.Contains("Double")) ? 11 : 9)));
            MyCloseAnimation = new CCSequence(new CNPlaySound("MansionDoorClose", Settings.PlaySound, -1),
                                              CreateAnimation(doorPrefix, 0.075f, ((doorPrefix.Contains("Double")) ? 11 : 9), 0));
            // Open and closed end frames are used when the door moves without animation.
            MyOpenFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(doorPrefix + "_" + ((doorPrefix.Contains("Double")) ? 11 : 9).ToString() + ".png");
            MyCloseFrame = CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(doorPrefix + "_" + "0" + ".png");
        }

        /// <summary>
        /// IsDoorOpen changes at once, even while an animation is still playing.
        /// </summary>
        public void MoveDoor(bool open, bool animate)
        {
            if (animate)
            {
                if (open)
                {
                    this.RunAction(this.MyOpenAnimation);
                }
                else
                {
                    this.RunAction(this.MyCloseAnimation);
                }
            }
            else
            {
                if (open)
                {
                    this.DisplayFrame = this.MyOpenFrame;
                }
                else
                {
                    this.DisplayFrame = this.MyCloseFrame;
                }
            }
            IsDoorOpen = open;
        }

        // game infrastructure
        protected override bool ProcessSingleCommand(CNCommand command)
        {
            if (command.Name == "Action")
            {
                // open or close door
                if (command.Value.StartsWith("Open") || command.Value.StartsWith("Close"))
                {
                    string[] commandValues = command.Value.Split(',');
                    // The value is either "Open" or "Close", optionally followed by a comma and a
                    // boolean; for example, "Close,false" snaps shut. Convert.ToBoolean throws
                    // FormatException on text other than true or false.
                    bool animate = (commandValues.Length > 1) ? Convert.ToBoolean(commandValues[1], CultureInfo.InvariantCulture) : true;
                    // Any first field other than exactly "Open" closes the door, including values
                    // that only start with "Open".
                    MoveDoor(commandValues[0] == "Open", animate);
                    // Returns the animate flag, so a snapped move returns false.
                    return animate;
                }
            }

            return base.ProcessSingleCommand(command);
        }

        // cleanup
        public override void Cleanup()
        {
            // With the sequences gone, DoorAnimationDuration reports 0.
            this.MyOpenAnimation = null;
            this.MyCloseAnimation = null;
            base.Cleanup();
        }
    }
}
