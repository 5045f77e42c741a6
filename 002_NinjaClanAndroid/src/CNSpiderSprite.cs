using System;
using System.Collections.Generic;
using System.Linq;
using Cocos2D;
using System.Xml.Linq;
using System.Globalization;


namespace SyteVik
{
    /// <summary>
    /// Enemy walking, counterring and attacking logic
    /// </summary>
    public class CNSpiderSprite : CNEnemySpriteBase
    {
        public CNSpiderSprite(CNLevel levelLayer)
            : base(levelLayer)
        {
            InitSpider();
        }

        /// <summary>
        /// Initializes the spider
        /// </summary>
        private void InitSpider()
        {
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Spider_Walk_Right_0.png"));
            // Turn AntiAliasing off to prevent artifacts when rotating (these are caused by texture coordinates being outside the texture)
            this.IsAntialiased = false;
            // A bottom-centre anchor makes Position the spider's feet.
            this.AnchorPoint = new CCPoint(0.5f, 0);

            // Create direction specific animations
            this.CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            this.CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            this.CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            this.CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            this.CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

            // Set energy and state
            this.Energy = 100;
            this.CurrentAction = EnemyActions.Idle;
            MyAnchorDiff = new CCPoint(0f, 10);
            Shadow.DisplayFrame = (CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Common_Shadow_2.png"));
        }

        /// <summary>
        /// Creates all spider animations for given direction
        /// </summary>
        /// <param name="animations"></param>
        /// <param name="direction"></param>
        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            string directionPrefix = GetDirectionPrefix(direction, true);

            // Each different animation must be copied because otherwise all animation refs will point to the same instance
            animations.Add(ItemAnimations.Idle, CreateAnimation("Spider", "Walk", directionPrefix, float.Epsilon, 0, 0));
            // The CCSpeed wrapper lets playback rate be changed after creation.
            animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation("Spider", "Walk", directionPrefix, 0.075f, 0, 3)), 1.0f));
            animations.Add(ItemAnimations.Attack1Part1, CreateAnimation("Spider", "Attack", directionPrefix, 0.075f, 0, 0));
            animations.Add(ItemAnimations.Attack1Part2, CreateAnimation("Spider", "Attack", directionPrefix, 0.075f, 1, 4));
            animations.Add(ItemAnimations.Hit, CreateAnimation("Spider", "Hit", directionPrefix, 0.15f, 0, 0));
            // The first Fall part plays once, then the second part plays twice.
            animations.Add(ItemAnimations.Fall, new CCSequence(CreateAnimation("Spider", "Fall", directionPrefix, 0.05f, 0, 1),
                new CCRepeat(CreateAnimation("Spider", "Fall", directionPrefix, 0.05f, 2, 3), 2)));            
            animations.Add(ItemAnimations.Stand, CreateAnimation("Spider", "Fall", directionPrefix, 0.5f, 1, 0));
            // Only these directions get a WallWalk entry, so a WallWalk lookup under any other key
            // in this set throws KeyNotFoundException.
            if (direction == ItemDirections.Up || direction == ItemDirections.Right || direction == ItemDirections.Down)
            {
                animations.Add(ItemAnimations.WallWalk, new CCSpeed(new CCRepeatForever(CreateAnimation("Spider", "WallWalk", directionPrefix, 0.075f, 0, 3)), 1.0f));
            }
            // These are only used on their own
            if (direction == ItemDirections.Up || direction == ItemDirections.Down)
            {
                animations.Add(ItemAnimations.ClimbOver, CreateAnimation("Spider", "ClimbOver", directionPrefix, 0.075f, 0, 0));
            }
            if (direction == ItemDirections.UpRight || direction == ItemDirections.DownRight)
            {
                animations.Add(ItemAnimations.WallTurn, CreateAnimation("Spider", "WallTurn", directionPrefix, 0.075f, 0, 0));
            }
            if (direction == ItemDirections.Down)
            {
                // EdgeClimb is added to the Down set only and uses a name without a direction
                // prefix.
                animations.Add(ItemAnimations.EdgeClimb, CreateAnimation("Spider_EdgeClimb", 0.1f, 0, 3));
            }
        }

        /// <summary>
        /// Makes the attack start from the enemy AI behavior
        /// </summary>
        /// <param name="playerDistance">Distance to the player</param>
        protected override void BeginAttack(CCPoint playerDistance)
        {
            // Lunge attack if target is far
            if (playerDistance.Length > General.SizeConstant / 2)
            {
                if (playerDistance.Length > General.SizeConstant)
                {
                    // A lunge is capped at SizeConstant in length and keeps its direction. A
                    // target 3×SizeConstant away is lunged at as if it were exactly SizeConstant
                    // away.
                    playerDistance = playerDistance / playerDistance.Length * General.SizeConstant;
                }
                // Spider moves further than player for nice graphical effect
                playerDistance += playerDistance / 10;

                // TargetDistance already includes the extra tenth. With a clamped length of 100 it
                // is 110: the spider steps back 11 here, then moves 110 in part 2, for a net 99
                // toward the player.
                AttackData attackData = new AttackData(ItemAnimations.Attack1Part1, playerDistance);
                // This backstep runs alongside the wind-up animation, and it moves opposite to the
                // lunge.
                RunAction(new CNEaseSineOut(new CNMoveBy(0.4f, -playerDistance / 10, LevelLayer, true, int.MinValue)));
                RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1] as CCAnimate, new CCDelayTime(0.25f), new CCCallFuncND(BeginAttackPart2, attackData)));
            }
            // Otherwise deal close attack
            else
            {
                // Only Attack1Part1 counts as a lunge in BeginAttackPart2. Any other marker, like
                // this one with zero distance, takes the in-place branch.
                AttackData attackData = new AttackData(ItemAnimations.Attack2Part1, CCPoint.Zero);
                // The close attack reuses the Attack1 animations but waits 0.425 s instead of 0.25
                // s before part 2.
                RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part1] as CCAnimate, new CCDelayTime(0.425f), new CCCallFuncND(BeginAttackPart2, attackData)));                
            }
            
            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("SwordSwingBack");
            }
        }

        /// <summary>
        /// Begins attack second set
        /// </summary>
        /// <param name="sender">Launching item</param>
        protected override void BeginAttackPart2(CCNode sender, object data)
        {
            base.BeginAttackPart2(sender, data);
            AttackData attackData = (AttackData)data;

            // If this was for first part, add second part
            if (attackData.AttackAnimation == ItemAnimations.Attack1Part1)
            {
                // This runs concurrently with the Attack1Part2 sequence below, so the bite
                // animation plays while moving.
                RunAction(new CNEaseSineOut(new CNMoveBy(0.5f, attackData.TargetDistance, LevelLayer, true, int.MinValue)));
                RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2] as CCAnimate, new CCDelayTime(0.35f), new CCCallFuncND(ActionEnded, ItemAnimations.Attack1)));
            }
            // Otherwise end action
            else
            {
                // With no movement and no trailing delay, the action ends as Attack2 as soon as
                // the animation finishes.
                RunAction(new CCSequence(GetActionListFromDirection(Direction, true)[ItemAnimations.Attack1Part2] as CCAnimate, new CCCallFuncND(ActionEnded, ItemAnimations.Attack2)));
            }

            if (Settings.PlaySound)
            {
                CocosDenshion.CCSimpleAudioEngine.SharedEngine.PlayEffect("SpiderBite", false, 0.5f);
            }
        }

        #region Special command processing

        /// <summary>
        /// Processes single command
        /// </summary>
        /// <param name="command">Command to process</param>
        /// <returns>True if action was success, false if pausing on hazard</returns>
        protected override bool ProcessSingleCommand(CNCommand command)
        {
            if (command.Name == "Action")
            {
                if (command.Value.StartsWith("WallWalk"))
                {                    
                    // The expected format is "WallWalk,<speed>,<x>x<y>", e.g. "WallWalk,1.5,0x200"
                    // for speed 1.5 and distance (0,200). Missing fields throw on indexing, and
                    // non-numeric fields throw on conversion.
                    string[] parts = command.Value.Split(',');
                    string[] distanceParts = parts[2].Split('x');
                    // Invariant culture keeps '.' as the decimal separator whatever the device
                    // locale is.
                    CreateWallWalkEntry(Convert.ToSingle(parts[1], CultureInfo.InvariantCulture), new CCPoint(Convert.ToSingle(distanceParts[0], CultureInfo.InvariantCulture), Convert.ToSingle(distanceParts[1], CultureInfo.InvariantCulture)));
                    return true;
                }
                else if (command.Value.StartsWith("ClimbOver"))
                {
                    string[] parts = command.Value.Split(',');
                    // Any value other than exactly "Up" is treated as Down.
                    CreateClimbOverEntry(parts[1] == "Up" ? ItemDirections.Up : ItemDirections.Down);
                    return true;
                }
                else if (command.Value.StartsWith("EdgeClimb"))
                {
                    CreateEdgeClimbEntry();
                    return true;
                }
            }

            // Unrecognised Action values and all other commands fall through to the base handling.
            return base.ProcessSingleCommand(command);
        }

        /// <summary>
        /// Creates wall walk entry
        /// </summary>
        /// <param name="speed">Speed, expected values around 1.0 for but could be between 0.1-2.0</param>
        /// <param name="distance">Distance to move</param>
        private void CreateWallWalkEntry(float speed, CCPoint distance)
        {
            // Find new direction for wall walk, this will automatically also set animation
            Direction = GetDirectionFromRatio(distance.X, distance.Y, false);

            // Pause AI until walk is complete
            Paused = true;
            Visible = true;
            CurrentAction = EnemyActions.Idle;

            // Set animation to move with given speed
            CCSpeed action = GetActionListFromDirection(Direction, true)[ItemAnimations.WallWalk] as CCSpeed;
            // Animation speed and move duration are scaled by the same factor so steps keep pace
            // with travel. A length of 200 with MoveSpeed 100 and speed 2 gives 1 s.
            action.Speed = speed;

            // Create move action for item
            CNMoveBy moveBy = new CNMoveBy(distance.Length / MoveSpeed / speed, distance, LevelLayer, true, int.MinValue);
            CCFiniteTimeAction unpause = null;
            // With no queued commands the sequence ends in CNPause(false); otherwise it continues
            // with the next queued command.
            if (Commands.Count == 0)
            {
                unpause = new CNPause(Commands.Count == 0 ? false : true);
            }
            else
            {
                unpause = new CCCallFunc(ProcessCommands);
            }
            CCSequence walkActions = new CCSequence(moveBy, unpause);

            // Run actions
            this.RunAction(action);
            // The looping walk animation and the finite move run as two separate actions at the
            // same time.
            this.RunAction(walkActions);
        }

        private void CreateEdgeClimbEntry()
        {
            // Pause AI until climb is complete
            Paused = true;
            Visible = true;
            CurrentAction = EnemyActions.Idle;
            // The first climb frame is set immediately so no other frame shows before the
            // animation starts.
            DisplayFrame = (CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Spider_EdgeClimb_0.png"));

            // EdgeClimb exists only in the Down set, so it is looked up there whatever the current
            // Direction is.
            CCAnimate action = GetActionListFromDirection(ItemDirections.Down, true)[ItemAnimations.EdgeClimb] as CCAnimate;

            // Create edge climb animation
            CCFiniteTimeAction unpause = null;
            if (Commands.Count == 0)
            {
                unpause = new CNPause(Commands.Count == 0 ? false : true);
            }
            else
            {
                unpause = new CCCallFunc(ProcessCommands);
            }
            CCSequence climbActions = new CCSequence(action, unpause);

            // Run actions
            this.RunAction(climbActions);

            // Remove shadow during entry
            Shadow.Visible = false;
            // The shadow stays hidden for exactly the climb duration and reappears when it ends.
            CCDelayTime delay = new CCDelayTime(action.Duration);
            CCShow show = new CCShow();
            Shadow.RunAction(new CCSequence(delay, show));
        }

        /// <summary>
        /// Creates climb over entry (only one animation exists currently for this action)
        /// </summary>
        /// <param name="direction">Direction of the climb action</param>
        private void CreateClimbOverEntry(ItemDirections direction)
        {
            // Pause AI until climb is complete
            Paused = true;
            Visible = true;
            CurrentAction = EnemyActions.Idle;
            DisplayFrame = (CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("Spider_ClimbOver_" +
                (direction == ItemDirections.Up ? "Up" : "Down") + "_0.png"));

            // ClimbOver exists only in the Up and Down sets, and the direction here comes only
            // from the Up/Down parse of the command.
            CCAnimate action = GetActionListFromDirection(direction, true)[ItemAnimations.ClimbOver] as CCAnimate;

            // Create climb over animation
            CCFiniteTimeAction unpause = null;
            if (Commands.Count == 0)
            {
                unpause = new CNPause(Commands.Count == 0 ? false : true);
            }
            else
            {
                unpause = new CCCallFunc(ProcessCommands);
            }
            CCSequence climbActions = new CCSequence(action, unpause);

            // Run actions
            this.RunAction(climbActions);

            // Remove shadow during entry
            Shadow.Visible = false;
            // The shadow stays hidden for exactly the climb duration and reappears when it ends.
            CCDelayTime delay = new CCDelayTime(action.Duration);
            CCShow show = new CCShow();
            Shadow.RunAction(new CCSequence(delay, show));
        }
        #endregion

        /// <summary>
        /// Gets allow jump by hit config value for this specific enemy
        /// </summary>
        /// <returns>True if can jump by hit, false if not</returns>
        public override bool CanJumpByHit()
        {
            // Spiders are never made to jump when hit.
            return false;
        }
    }
}
