/*
 * Shared base for the game's moving sprites. It turns movement vectors into one of eight compass
 * directions and picks a per-direction animation dictionary, drawing left-facing directions by
 * mirroring the right-facing ones with FlipX. It checks facing and polygon collisions using shapes
 * looked up by the current frame name. ProcessSingleCommand handles scripted commands; the Delay
 * and Animation commands call back into ProcessCommands once their action ends, if more commands
 * are queued. Dust, hit splashes, slashes and the looping sleep bubble are short-lived child
 * sprites. A bool in the bubble's UserData keeps the bubble loop going.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Cocos2D;

namespace SyteVik
{
    /// <summary>
    /// The arithmetic in GetFacingDirection, CheckOpponentInFacingDirection and UpdateDust treats
    /// ItemDirections values as angles in degrees that wrap at 360.
    /// </summary>
    public class CNItemSpriteBase : CNSprite
    {
        /// <summary>
        /// Only reset to zero here; derived classes read and update it.
        /// </summary>
        protected int MyThrowItemCount;
        /// <summary>
        /// Bubble currently attached to this sprite, or null when none is shown. Its UserData bool
        /// tells CleanSpeechBubble whether to start another sleep bubble.
        /// </summary>
        protected CCSprite MyBubbleSprite;

        public virtual ItemDirections Direction { get; set; }
        public virtual int Energy { get; set; }
        public CCPoint LastPosition { get; set; }
        public virtual bool Paused { get; set; }
        public List<CNItemSpriteBase> HitItems { get; set; }
        public List<CNThrowItem> ThrownItems { get; set; }
        /// <summary>
        /// Position shifted by MyAnchorDiff; the setter subtracts the same offset, so reading after
        /// a set returns the assigned point. While MyAnchorDiff stays at its initial zero,
        /// RealPosition equals Position.
        /// </summary>
        public virtual CCPoint RealPosition
        {
            get { return Position + MyAnchorDiff; }
            set { Position = value - MyAnchorDiff; }
        }
        public Collision Collision { get; set; }
        public int CreatedScrollPointIndex { get; set; }
        public AIBase ItemAI { get; set; }
        public CNLevel LevelLayer { get; set; }
        public int ItemId { get; set; }
        public override CCColor3B Color
        {
            get { return base.Color; }
            set
            {
                // Setting the colour also tints every direct child, cast to CCSprite, so any child
                // added here (such as the speech bubble) must be a CCSprite or the cast throws.
                base.Color = value;

                if (ChildrenCount > 0)
                {
                    for (int i = 0; i < ChildrenCount; ++i)
                    {
                        ((CCSprite)Children[i]).Color = value;
                    }
                }
            }
        }

        /// <summary>
        /// Exposes the backing list itself, so callers add to the same list that Cleanup disposes
        /// and clears.
        /// </summary>
        public List<CNMultiplayerEventData> MultiPlayerEventDatas { get { return PMultiPlayerEventDatas; } }

        /// <summary>
        /// One dictionary per right-side or vertical direction. GetActionListFromDirection serves
        /// the left directions from these with FlipX set. The base CreateDirectionAnimations adds
        /// nothing, so derived classes must fill them before SetDirection or an Animation command
        /// indexes them.
        /// </summary>
        protected Dictionary<ItemAnimations, CCAction> MyUpAnimations = new Dictionary<ItemAnimations, CCAction>();
        protected Dictionary<ItemAnimations, CCAction> MyUpRightAnimations = new Dictionary<ItemAnimations, CCAction>();
        protected Dictionary<ItemAnimations, CCAction> MyRightAnimations = new Dictionary<ItemAnimations, CCAction>();
        protected Dictionary<ItemAnimations, CCAction> MyDownRightAnimations = new Dictionary<ItemAnimations, CCAction>();
        protected Dictionary<ItemAnimations, CCAction> MyDownAnimations = new Dictionary<ItemAnimations, CCAction>();

        /// <summary>
        /// Position of the last spawned dust puff; UpdateDust measures the distance moved from
        /// here.
        /// </summary>
        protected CCPoint MyLastDustPosition = CCPoint.Zero;
        /// <summary>
        /// Offset between Position and RealPosition; zero unless a derived class changes it.
        /// </summary>
        protected CCPoint MyAnchorDiff = CCPoint.Zero;

        private List<CNMultiplayerEventData> PMultiPlayerEventDatas = new List<CNMultiplayerEventData>();

        /// <summary>
        /// Both constructors share InitItemSprite so every instance starts from the same state.
        /// </summary>
        public CNItemSpriteBase(CNLevel levelLayer) : base()
        {
            InitItemSprite(levelLayer);
        }

        public CNItemSpriteBase(CCSpriteFrame spriteFrame, CNLevel levelLayer) : base(spriteFrame)
        {
            InitItemSprite(levelLayer);
        }

        /// <summary>
        /// Gives each instance its own empty hit and thrown lists and a fresh Collision. ItemId
        /// starts at -1, and the pause flag and anchor offset start cleared.
        /// </summary>
        private void InitItemSprite(CNLevel levelLayer)
        {
            LevelLayer = levelLayer;
            LastPosition = CCPoint.Zero;
            Paused = false;
            HitItems = new List<CNItemSpriteBase>();
            ThrownItems = new List<CNThrowItem>();
            Collision = new Collision();
            MyThrowItemCount = 0;
            MyAnchorDiff = CCPoint.Zero;
            ItemId = -1;
        }

        /// <summary>
        /// Builds frame names as itemType_frame_direction_i.png over an inclusive index range.
        /// Example: ("Common", "Dust", "All", 0.05f, 0, 4) loads five frames, Common_Dust_All_0.png
        /// to _4.png, and lasts 0.25 s. Frames are not restored at the end, so the sprite keeps the
        /// last frame.
        /// </summary>
        protected CCAnimate CreateAnimation(string itemTypePrefix, string framePrefix, string directionPrefix, float delayPerUnit, int startIndex, int endIndex)
        {
            var animation = new CCAnimation();
            animation.RestoreOriginalFrame = false;
            animation.DelayPerUnit = delayPerUnit;
            // Plays ascending when startIndex < endIndex, otherwise descending; equal indices give
            // a single frame.
            if (startIndex < endIndex)
            {
                for (int i = startIndex; i <= endIndex; ++i)
                {
                    animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(itemTypePrefix + "_" + framePrefix + "_" + directionPrefix + "_" + i + ".png"));
                }
            }
            else
            {
                for (int i = startIndex; i >= endIndex; --i)
                {
                    animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(itemTypePrefix + "_" + framePrefix + "_" + directionPrefix + "_" + i + ".png"));
                }
            }

            return new CCAnimate(animation);
        }

        /// <summary>
        /// Same as the overload above, with names prefix_i.png. With the default indices 0 and 0 it
        /// builds a one-frame animation of prefix_0.png.
        /// </summary>
        protected CCAnimate CreateAnimation(string prefix, float delayPerUnit, int startIndex = 0, int endIndex = 0)
        {
            var animation = new CCAnimation();
            animation.RestoreOriginalFrame = false;
            animation.DelayPerUnit = delayPerUnit;
            if (startIndex < endIndex)
            {
                for (int i = startIndex; i <= endIndex; ++i)
                {
                    animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(prefix + "_" + i + ".png"));
                }
            }
            else
            {
                for (int i = startIndex; i >= endIndex; --i)
                {
                    animation.AddSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(prefix + "_" + i + ".png"));
                }
            }

            return new CCAnimate(animation);
        }

        /// <summary>
        /// Maps a direction to the name fragment used in frame and shape keys. With willFlip the
        /// left directions return their right-side name, because those frames are drawn mirrored.
        /// None, or any value not listed, gives an empty string.
        /// </summary>
        public string GetDirectionPrefix(ItemDirections direction, bool willFlip = true)
        {
            string prefix = string.Empty;
            switch (direction)
            {
                case ItemDirections.Up: prefix = "Up"; break;
                case ItemDirections.UpRight: prefix = "UpRight"; break;
                case ItemDirections.UpLeft: prefix = willFlip ? "UpRight" : "UpLeft"; break;
                case ItemDirections.Right: prefix = "Right"; break;
                case ItemDirections.Left: prefix = willFlip ? "Right" : "Left"; break;
                case ItemDirections.DownRight: prefix = "DownRight"; break;
                case ItemDirections.DownLeft: prefix = willFlip ? "DownRight" : "DownLeft"; break;
                case ItemDirections.Down: prefix = "Down"; break;
            }

            return prefix;
        }

        /// <summary>
        /// Hook for derived classes to fill one of the per-direction dictionaries.
        /// </summary>
        protected virtual void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction) { }

        public ItemDirections GetDirectionFromRatio(CCPoint ratio, bool opposite = false)
        {
            return GetDirectionFromRatio(ratio.X, ratio.Y, opposite);
        }

        public ItemDirections GetDirectionFromRatio(float xRatio, float yRatio, bool opposite = false)
        {
            // A zero x is replaced by a tiny value so the ratio below stays finite; a zero y is
            // handled the same way on the next line.
            float tanValue = (xRatio == 0) ? 0.00001f : Math.Abs(xRatio);
            float xyRatio = Math.Abs(yRatio) == 0 ? 0.00001f : Math.Abs(yRatio);
            // tanValue is |x|/|y|. Above 2 the vector counts as horizontal, below 0.5 as vertical,
            // otherwise diagonal. Example: (3, 1) gives 3, so Right; (-1, 1) gives 1, so UpLeft;
            // (0, 0) becomes 0.00001/0.00001 = 1 in the right half with y >= 0, so UpRight.
            tanValue = (xyRatio == 0) ? 0.00001f : tanValue / xyRatio;
            ItemDirections direction = ItemDirections.None;
            // x == 0 falls into the right-hand branch and y == 0 counts as up. A pure vertical
            // vector still gives Up or Down because its tanValue is near zero.
            if (xRatio < 0)
            {
                // left directions
                if (yRatio >= 0)
                {
                    // up
                    if (tanValue > 2)
                    {
                        direction = ItemDirections.Left;
                    }
                    else if (tanValue < 0.5)
                    {
                        direction = ItemDirections.Up;
                    }
                    else
                    {
                        direction = ItemDirections.UpLeft;
                    }
                }
                else
                {
                    // down
                    if (tanValue > 2)
                    {
                        direction = ItemDirections.Left;
                    }
                    else if (tanValue < 0.5)
                    {
                        direction = ItemDirections.Down;
                    }
                    else
                    {
                        direction = ItemDirections.DownLeft;
                    }
                }
            }
            else
            {
                // rigth directions
                if (yRatio >= 0)
                {
                    // up
                    if (tanValue > 2)
                    {
                        direction = ItemDirections.Right;
                    }
                    else if (tanValue < 0.5)
                    {
                        direction = ItemDirections.Up;
                    }
                    else
                    {
                        direction = ItemDirections.UpRight;
                    }
                }
                else
                {
                    // down
                    if (tanValue > 2)
                    {
                        direction = ItemDirections.Right;
                    }
                    else if (tanValue < 0.5)
                    {
                        direction = ItemDirections.Down;
                    }
                    else
                    {
                        direction = ItemDirections.DownRight;
                    }
                }
            }

            // Swaps each of the eight results for its exact opposite; None stays None.
            if (opposite)
            {
                switch (direction)
                {
                    case ItemDirections.Down: direction = ItemDirections.Up; break;
                    case ItemDirections.DownLeft: direction = ItemDirections.UpRight; break;
                    case ItemDirections.DownRight: direction = ItemDirections.UpLeft; break;
                    case ItemDirections.Left: direction = ItemDirections.Right; break;
                    case ItemDirections.Right: direction = ItemDirections.Left; break;
                    case ItemDirections.Up: direction = ItemDirections.Down; break;
                    case ItemDirections.UpLeft: direction = ItemDirections.DownRight; break;
                    case ItemDirections.UpRight: direction = ItemDirections.DownLeft; break;
                }
            }

            return direction;
        }

        /// <summary>
        /// Returns the animation dictionary for a direction. Left directions reuse the mirrored
        /// right-side dictionary, and changeFlipState sets FlipX to match. For any other value
        /// (such as None) it returns null, and callers index the result directly.
        /// </summary>
        public Dictionary<ItemAnimations, CCAction> GetActionListFromDirection(ItemDirections direction, bool changeFlipState = true)
        {
            Dictionary<ItemAnimations, CCAction> list = null;
            switch (direction)
            {
                case ItemDirections.Up:
                    list = MyUpAnimations;
                    if (changeFlipState) FlipX = false;
                    break;
                case ItemDirections.UpRight:
                    list = MyUpRightAnimations;
                    if (changeFlipState) FlipX = false;
                    break;
                case ItemDirections.Right:
                    list = MyRightAnimations;
                    if (changeFlipState) FlipX = false;
                    break;
                case ItemDirections.DownRight:
                    list = MyDownRightAnimations;
                    if (changeFlipState) FlipX = false;
                    break;
                case ItemDirections.Down:
                    list = MyDownAnimations;
                    if (changeFlipState) FlipX = false;
                    break;
                case ItemDirections.DownLeft:
                    list = MyDownRightAnimations;
                    if (changeFlipState) FlipX = true;
                    break;
                case ItemDirections.Left:
                    list = MyRightAnimations;
                    if (changeFlipState) FlipX = true;
                    break;
                case ItemDirections.UpLeft:
                    list = MyUpRightAnimations;
                    if (changeFlipState) FlipX = true;
                    break;
            }

            return list;
        }

        /// <summary>
        /// True when the current Direction is the exact opposite of the argument or one of that
        /// opposite's two neighbours. Example: for UpRight it accepts Left, DownLeft and Down. None
        /// and unlisted values give false.
        /// </summary>
        protected bool IsFacingDirection(ItemDirections direction)
        {
            switch (direction)
            {
                case ItemDirections.Up:
                    if (Direction == ItemDirections.Down
                        || Direction == ItemDirections.DownLeft
                        || Direction == ItemDirections.DownRight)
                        return true;
                    break;
                case ItemDirections.UpRight:
                    if (Direction == ItemDirections.Left
                        || Direction == ItemDirections.DownLeft
                        || Direction == ItemDirections.Down)
                        return true;
                    break;
                case ItemDirections.Right:
                    if (Direction == ItemDirections.UpLeft
                        || Direction == ItemDirections.Left
                        || Direction == ItemDirections.DownLeft)
                        return true;
                    break;
                case ItemDirections.DownRight:
                    if (Direction == ItemDirections.Up
                        || Direction == ItemDirections.UpLeft
                        || Direction == ItemDirections.Left)
                        return true;
                    break;
                case ItemDirections.Down:
                    if (Direction == ItemDirections.UpLeft
                        || Direction == ItemDirections.Up
                        || Direction == ItemDirections.UpRight)
                        return true;
                    break;
                case ItemDirections.DownLeft:
                    if (Direction == ItemDirections.Up
                        || Direction == ItemDirections.UpRight
                        || Direction == ItemDirections.Right)
                        return true;
                    break;
                case ItemDirections.Left:
                    if (Direction == ItemDirections.UpRight
                        || Direction == ItemDirections.Right
                        || Direction == ItemDirections.DownRight)
                        return true;
                    break;
                case ItemDirections.UpLeft:
                    if (Direction == ItemDirections.Right
                        || Direction == ItemDirections.DownRight
                        || Direction == ItemDirections.Down)
                        return true;
                    break;
            }
            return false;
        }

        public ItemDirections GetFacingDirection(ItemDirections direction)
        {
            // Adds 180 degrees and wraps. Example: 90 becomes 270, and 270 becomes 450 % 360 = 90.
            return (ItemDirections)(((int)direction + 180) % 360);
        }

        public virtual bool CheckOpponentInFacingDirection(CCPoint myPosition, CCPoint opponentPosition)
        {
            // The accepted cone spans 60 degrees either side of Direction, wrapped into 0..360.
            int d = (int)Direction - 60;
            int min = d < 0 ? d + 360 : d;	// min - max interval should be 120 degrees
            int max = min + 120;
            // The angle to the opponent, measured clockwise from straight up. An opponent directly
            // above gives 0, one to the right gives 90, one below 180, and one to the left 270.
            double angle = -1 * CCMathHelper.ToDegrees((float)Math.Atan2(myPosition.Y - opponentPosition.Y, myPosition.X - opponentPosition.X)) - 90;
            if (angle < 0)
                angle += 360;

            bool isHit = false;
            // The cone wraps past 0 when min is 240 or more. Example: Direction 0 gives min 300
            // and max 420 (60 after the modulo), so hits are angles above 300 or below 60. Wrapped
            // cones exclude both edges; unwrapped ones, such as Direction 90 giving 30..150,
            // include them.
            if (max % 360 < min)
            {
                if (angle >= 180 && angle > min) isHit = true;
                else if (angle < 180 && angle < max % 360) isHit = true;
            }
            else
            {
                if (angle >= min && angle <= max) isHit = true;
            }

            return isHit;
        }

        public void UpdatePosition(CCPoint positionChange)
        {
            // Moves through RealPosition so the anchor offset is kept; in effect it adds the
            // change to Position.
            RealPosition += positionChange;
        }

        /// <summary>
        /// Hook for derived classes; the base does nothing.
        /// </summary>
        public virtual void UpdateThrownItems() { }

        /// <summary>
        /// The body shape key is the first underscore-separated part of the current frame key plus
        /// the direction fragment, with left directions folded to right. Example: a frame key
        /// "A_Walk_Right_2.png" with Direction Left gives "A_Right".
        /// </summary>
        public virtual List<List<CCPoint>> GetBodyPolygons()
        {
            string direction = GetDirectionPrefix(Direction);
            string frameName = DisplayFrame.FrameKey == null ? string.Empty : DisplayFrame.FrameKey.Split('_')[0].Replace(".png", string.Empty);
            var keyBuilder = new StringBuilder();
            keyBuilder.Append(frameName);
            keyBuilder.Append("_");
            keyBuilder.Append(direction);
            return CNShapeCache.SharedShapeCache.ShapeFromKey(keyBuilder.ToString());
        }

        /// <summary>
        /// The attack shape key is the full frame key without ".png", so attack shapes are looked
        /// up per frame.
        /// </summary>
        public virtual List<List<CCPoint>> GetAttackPolygons()
        {
            string frameName = DisplayFrame.FrameKey == null ? string.Empty : DisplayFrame.FrameKey.Replace(".png", string.Empty);
            var shapes = CNShapeCache.SharedShapeCache.ShapeFromKey(frameName);
            // For player sprites with no shape for a "_0" frame, every "_0" in the key becomes
            // "_1" and that shape is used instead.
            if (this is CNPlayerSprite && shapes.Count == 0 && frameName.Contains("_0"))
            {
                return CNShapeCache.SharedShapeCache.ShapeFromKey(frameName.Replace("_0", "_1"));
            }
            return CNShapeCache.SharedShapeCache.ShapeFromKey(frameName);
        }

        /// <summary>
        /// Tests every source polygon against every target polygon and returns on the first
        /// overlap; an empty list on either side gives false.
        /// </summary>
        public bool CheckShapeCollision(CCPoint sourcePosition, CCPoint targetPosition,
            Collision sourceCollision, Collision targetCollision,
            bool sourceFlipX, bool targetFlipX,
            List<List<CCPoint>> sourcePolygons, List<List<CCPoint>> targetPolygons)
        {
            if (sourcePolygons.Count == 0 || targetPolygons.Count == 0) return false;

            for (int i = 0; i < sourcePolygons.Count; ++i)
            {
                for (int j = 0; j < targetPolygons.Count; ++j)
                {
                    // The two Collision objects are reused for each pair, so their points are
                    // cleared and refilled each time. After the call they hold the last pair
                    // tested. Rotation is passed as 0 and only position and FlipX are applied.
                    sourceCollision.Points.Clear();
                    targetCollision.Points.Clear();
                    sourceCollision.Points.AddRange(sourcePolygons[i]);
                    targetCollision.Points.AddRange(targetPolygons[j]);
                    sourceCollision.UpdateCollisionData(sourcePosition, 0, sourceFlipX);
                    targetCollision.UpdateCollisionData(targetPosition, 0, targetFlipX);
                    if (sourceCollision.CheckCollision(targetCollision, CCPoint.Zero).Collided)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void UpdateDust(float moveSpeed = 1)
        {
            // A puff spawns only when moving at more than 0.9 speed, after covering more than half
            // of General.SizeConstant since the last puff, and only while attached to a parent
            // that can host it.
            if (moveSpeed > 0.9f &&
                (Position - MyLastDustPosition).Length > General.SizeConstant / 2 &&
                Parent != null)
            {
                var dust = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Dust_All_0.png"));
                dust.AnchorPoint = new CCPoint(0.5f, 0);
                dust.Position = RealPosition;
                dust.Color = Color;
                // Directions from 90 to 270 degrees draw the dust one layer below the sprite; all
                // others draw it one layer above.
                Parent.AddChild(dust, ZOrder + (((int)Direction >= 90 && (int)Direction <= 270) ? -1 : 1));
                var animate = CreateAnimation("Common", "Dust", "All", 0.05f, 0, 4);
                var removeSelf = new CCRemoveSelf();
                // Five frames at 0.05 s, then the puff removes itself from its parent.
                dust.RunAction(new CCSequence(animate, removeSelf));
                MyLastDustPosition = RealPosition;
            }
        }

        /// <summary>
        /// Parent must be set, since the splash is added to it. Blood frames are used only when
        /// blood is enabled in Settings and bleedable is true; otherwise the generic hit frames are
        /// used.
        /// </summary>
        public void CreateAttackHitAnimation(CCPoint hitPosition, int zOrder, float angle, float scale = 1, bool bleedable = true)
        {
            var hit = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName((Settings.BloodEnabled && bleedable) ? "BloodSplash_0.png" : "Common_AttackHit_All_0.png"));
            hit.AnchorPoint = new CCPoint(0.5f, 0);
            hit.Position = hitPosition;
            // Rotated half a turn from the given angle. The random FlipX below gives roughly even
            // odds of mirroring, to vary repeated hits.
            hit.Rotation = angle - 180;
            if (scale != 1) hit.Scale = scale;
            var random = new CCFastRandom((int)General.GetRandomSeed());
            hit.FlipX = random.Next(100) < 50 ? false : true;
            Parent.AddChild(hit, zOrder);
            // Blood plays frames 0 to 4 and the generic hit plays 0 to 3, each at 0.05 s, before
            // the sprite removes itself.
            var animate = (Settings.BloodEnabled && bleedable) ? CreateAnimation("BloodSplash", 0.05f, 0, 4) : CreateAnimation("Common", "AttackHit", "All", 0.05f, 0, 3);
            var removeSelf = new CCRemoveSelf();
            hit.RunAction(new CCSequence(animate, removeSelf));
        }

        public void CreateAttackSlashAnimation(CCPoint hitPosition, int zOrder, float angle, bool big = false)
        {
            var random = new CCFastRandom((int)General.GetRandomSeed());
            var slash = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Slash_" + (big ? "Heavy" : "Normal") + "_0degrees_0.png"));
            slash.AnchorPoint = new CCPoint(0.5f, 0.5f);
            slash.Position = hitPosition;
            // Adds random.Next(30) degrees of jitter so consecutive slashes don't line up exactly.
            slash.Rotation = angle + random.Next(30);
            Parent.AddChild(slash, zOrder);
            var animate = CreateAnimation("Slash_" + (big ? "Heavy" : "Normal") + "_0degrees", 0.025f, 0, 1);
            var fade = new CCFadeTo(0.025f, 0);
            var tint = new CCTintTo(fade.Duration, 0, 0, 0);
            var removeSelf = new CCRemoveSelf();
            // Two frames at 0.025 s each, then a fade to transparent while tinting to black over
            // the same 0.025 s, then removal.
            slash.RunAction(new CCSequence(animate, new CCSpawn(fade, tint), removeSelf));
        }

        /// <summary>
        /// The returned bool is true for Delay and Animation, which chain back to ProcessCommands
        /// through their own actions when commands remain. Paused returns its optional second
        /// field. Visible, Direction and Remove return false. Names not handled here, and Action
        /// values not starting with Delay, go to the base class.
        /// </summary>
        protected override bool ProcessSingleCommand(CNCommand command)
        {
            string[] valueParts;
            switch (command.Name)
            {
                case "Action":
                    if (command.Value.StartsWith("Delay"))
                    {
                        // Expected value form is "Delay,<seconds>" with an invariant-culture
                        // number. Example: "Delay,1.5" waits 1.5 s.
                        valueParts = command.Value.Split(',');
                        CreateDelayAction(Convert.ToSingle(valueParts[1], CultureInfo.InvariantCulture));
                        return true;
                    }
                    break;
                case "Paused":
                    // Value form is "<paused>[,<result>]". Example: "true,false" pauses and
                    // returns false. Convert.ToBoolean throws on anything but true/false text.
                    valueParts = command.Value.Split(',');
                    Paused = Convert.ToBoolean(valueParts[0], CultureInfo.InvariantCulture);
                    if (valueParts.Length > 1)
                        return Convert.ToBoolean(valueParts[1], CultureInfo.InvariantCulture);
                    else
                        return false;
                case "Visible":
                    Visible = Convert.ToBoolean(command.Value, CultureInfo.InvariantCulture);
                    return false;
                case "Direction":
                    // Enum.Parse is case-sensitive here and throws for names the enum doesn't
                    // define.
                    ItemDirections direction = (ItemDirections)Enum.Parse(typeof(ItemDirections), command.Value);
                    SetDirection(direction);
                    return false;
                case "Animation":
                    ItemAnimations animation = (ItemAnimations)Enum.Parse(typeof(ItemAnimations), command.Value);
                    RunAnimationCommand(animation);
                    return true;
                case "Remove":
                    RemoveFromParentAndCleanup(true);
                    return false;
            }

            return base.ProcessSingleCommand(command);
        }

        /// <summary>
        /// Hides and pauses the sprite for the delay. If the queue is empty at that point, it then
        /// shows the sprite and runs CNPause with false. Otherwise it only calls ProcessCommands,
        /// and no CCShow runs on that path.
        /// </summary>
        private void CreateDelayAction(float delay)
        {
            Paused = true;
            Visible = false;
            var delayAction = new CCDelayTime(delay);
            CCFiniteTimeAction finalAction = null;
            if (Commands.Count == 0)
            {
                // Always false inside this branch, since Commands.Count is zero here.
                bool willPause = Commands.Count == 0 ? false : true;
                finalAction = new CCSequence(new CCShow(), new CNPause(willPause));
            }
            else
                finalAction = new CCCallFunc(ProcessCommands);

            var sequence = new CCSequence(delayAction, finalAction);
            RunAction(sequence);
        }

        /// <summary>
        /// Builds the bubble and its icon, but doesn't attach the bubble to anything; the caller
        /// adds it. UserData true marks the bubble to repeat when it is cleaned up.
        /// </summary>
        protected void CreateSpeechBubble(BubbleIcons icon)
        {
            MyBubbleSprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SpeechBubble.png"));
            MyBubbleSprite.AnchorPoint = new CCPoint(0, 0);
            MyBubbleSprite.Color = Color;
            MyBubbleSprite.UserData = true;
            string pictureName = string.Empty;
            switch (icon)
            {
                case BubbleIcons.Exclamation: pictureName = "Icon_Exclamation.png"; break;
                case BubbleIcons.Skull: pictureName = "Icon_Skull.png"; break;
                case BubbleIcons.Sleep: pictureName = "Icon_Sleep.png"; break;
                case BubbleIcons.Sleep1: pictureName = "Icon_Sleep1.png"; break;
                case BubbleIcons.Sleep2: pictureName = "Icon_Sleep2.png"; break;
                case BubbleIcons.Angry: pictureName = "Icon_Angry.png"; break;
                case BubbleIcons.Bored1: pictureName = "Icon_Bored1.png"; break;
                case BubbleIcons.Bored2: pictureName = "Icon_Bored2.png"; break;
                case BubbleIcons.Cake: pictureName = "Icon_Cake.png"; break;
                case BubbleIcons.YingYang: pictureName = "Icon_YingYang.png"; break;
                // An icon not listed leaves the frame name empty.
                case BubbleIcons.Question: pictureName = "Icon_Question.png"; break;
            }
            var sprite = new CCSprite(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(pictureName));
            // Places the icon at a fixed offset inside the bubble, in bubble-local coordinates
            // because of the bottom-left anchor.
            sprite.Position = new CCPoint(12, 18);
            sprite.Color = Color;
            MyBubbleSprite.AddChild(sprite);
        }

        public bool IsSittingOrLaying()
        {
            // Decides by frame name alone: any frame key containing "_Lie_" or "_Sit_" counts.
            return DisplayFrame.FrameKey.Contains("_Lie_") || DisplayFrame.FrameKey.Contains("_Sit_");
        }

        /// <summary>
        /// Plays one direction animation and then, like CreateDelayAction, either runs CNPause with
        /// false or continues with ProcessCommands. The animation must exist in the direction's
        /// dictionary, or the indexer throws KeyNotFoundException. FlipX is updated for the current
        /// Direction.
        /// </summary>
        private void RunAnimationCommand(ItemAnimations animation)
        {
            Paused = true;
            Visible = true;
            var animate = (CCActionInterval)GetActionListFromDirection(Direction, true)[animation];
            CCFiniteTimeAction finalAction = null;
            if (Commands.Count == 0)
            {
                bool willPause = Commands.Count == 0 ? false : true;
                finalAction = new CNPause(willPause);
            }
            else
                finalAction = new CCCallFunc(ProcessCommands);

            var sequence = new CCSequence(animate, finalAction);
            RunAction(sequence);
            // Starting to lie begins the sleep bubble loop. Passing true skips the sit-or-lie
            // check, because the lie frames may not be displayed yet.
            if (animation == ItemAnimations.Lie)
                ShowNextSleepSpeechBubble(null, true);
        }

        protected void ShowNextSleepSpeechBubble(CCNode node, object data)
        {
            // data is true for the first bubble and false for repeats from CleanSpeechBubble. A
            // repeat stops once the sprite no longer shows a sit or lie frame. The node argument
            // is not read.
            if (((bool)data == false) && !IsSittingOrLaying()) return;
            var random = new CCFastRandom((int)General.GetRandomSeed());
            CreateSpeechBubble(BubbleIcons.Sleep);
            // Sits a quarter of the way up, three quarters across, or one quarter across and
            // anchored on its right edge when the sprite is flipped, so it leans the same way as
            // the sprite.
            MyBubbleSprite.Position = new CCPoint(FlipX ? ContentSize.Width / 4 : ContentSize.Width * 3 / 4, ContentSize.Height / 4);
            if (FlipX)
            {
                MyBubbleSprite.FlipX = FlipX;
                MyBubbleSprite.AnchorPoint = new CCPoint(1, 0);
            }
            // Grows over 0.5 s, stays 1 to 3 s, shrinks over 0.5 s, then stays hidden for 3 +
            // random.Next(7) seconds before CleanSpeechBubble removes it and possibly starts the
            // next one.
            MyBubbleSprite.Scale = 0;
            AddChild(MyBubbleSprite);
            var scaleUp = new CCScaleTo(0.5f, 1);
            var delayOn = new CCDelayTime(1 + (float)random.NextDouble() * 2);
            var scaleDown = new CCScaleTo(0.5f, 0);
            var delayOff = new CCDelayTime(3 + random.Next(7));
            var remove = new CCCallFunc(CleanSpeechBubble);
            var sequence = new CCSequence(scaleUp, delayOn, scaleDown, delayOff, remove);
            MyBubbleSprite.RunAction(sequence);
        }

        /// <summary>
        /// Reads the repeat flag before dropping the reference, because MyBubbleSprite is null
        /// afterwards.
        /// </summary>
        protected void CleanSpeechBubble()
        {
            MyBubbleSprite.RemoveAllChildrenWithCleanup(true);
            MyBubbleSprite.RemoveFromParentAndCleanup(true);
            bool continueBubble = (bool)MyBubbleSprite.UserData;
            MyBubbleSprite = null;
            if (continueBubble)
                ShowNextSleepSpeechBubble(MyBubbleSprite, false);
        }

        /// <summary>
        /// Cuts the current cycle short with a 0.1 s shrink. Clearing UserData makes the following
        /// CleanSpeechBubble end the loop instead of starting another bubble.
        /// </summary>
        public void HideSpeechBubble()
        {
            if (MyBubbleSprite != null)
            {
                MyBubbleSprite.StopAllActions();
                var scaleDown = new CCScaleTo(0.1f, 0);
                var remove = new CCCallFunc(CleanSpeechBubble);
                var sequence = new CCSequence(scaleDown, remove);
                MyBubbleSprite.RunAction(sequence);
                MyBubbleSprite.UserData = false;
            }
        }

        /// <summary>
        /// Stopping all actions first cancels any running animation or command sequence. The Idle
        /// animation of the new direction then starts and FlipX is updated to match.
        /// </summary>
        public virtual void SetDirection(ItemDirections direction)
        {
            StopAllActions();
            Direction = direction;
            RunAction(GetActionListFromDirection(Direction, true)[ItemAnimations.Idle]);
        }

        /// <summary>
        /// Linear search for the first thrown item with the id; null when none matches.
        /// </summary>
        public CNThrowItem GetThrownItemFromId(int itemId)
        {
            foreach (var ti in ThrownItems)
            {
                if (ti.ItemId == itemId)
                    return ti;
            }

            return null;
        }

        /// <summary>
        /// Forwards to ProcessMultiPlayerCommand, ignores its result and always reports true.
        /// </summary>
        public virtual bool PreProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            ProcessMultiPlayerCommand(eventData);
            return true;
        }

        /// <summary>
        /// While paused, events are Discarded; otherwise the base reports NotProcessed so derived
        /// overrides can handle them.
        /// </summary>
        public virtual MultiPlayerProcessState ProcessMultiPlayerCommand(CNMultiplayerEventData eventData)
        {
            if (Paused) return MultiPlayerProcessState.Discarded;

            return MultiPlayerProcessState.NotProcessed;
        }

        public virtual bool CanBleed()
        {
            return true;
        }

        /// <summary>
        /// Disposes every queued multiplayer event before clearing the list, and drops the level
        /// and AI references before the base cleanup runs.
        /// </summary>
        public override void Cleanup()
        {
            LevelLayer = null;
            ItemAI = null;
            HitItems.Clear();
            foreach (var eventData in PMultiPlayerEventDatas)
                eventData.Dispose();
            PMultiPlayerEventDatas.Clear();
            base.Cleanup();
        }

        /// <summary>
        /// Shorter aliases for the CNMultiPlayerData codes of direction and position.
        /// </summary>
        public static class MultiPlayerDataCode
        {
            public const byte Direction = CNMultiPlayerData.Direction;
            public const byte PosX = CNMultiPlayerData.PositionX;
            public const byte PosY = CNMultiPlayerData.PositionY;
        }
    }
}
