/*
 * Sets up a villager enemy whose type, fixed at construction, picks the sprite-name prefix, the
 * start frame and the animation set. Tilling villagers get only Idle and Walk animations, with a
 * randomised idle pace, while the other types also get Sit and Run. An "Action" command starting
 * with "RunFromFight" stores a flee target. RunAway later turns that target into a queued walk
 * followed by a death action, but only while the villager is idle. Tilling villagers also get
 * their shadow moved after each direction change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using Cocos2D;
using Math = System.Math;

namespace SyteVik
{
    public class CNVillagerSprite : CNEnemySpriteBase
    {
        /// <summary>
        /// Prefix for the frame and animation names; Male_TillingField and Male_TillingWater share
        /// one prefix.
        /// </summary>
        private string MyVillagerPrefix = String.Empty;
        public VillagerTypes VillagerType { get; set; }
        public CCPoint RunLocation { get; set; }

        public CNVillagerSprite(CNLevel levelLayer, VillagerTypes villager)
            : base(levelLayer)
        {
            VillagerType = villager;
            RunLocation = CCPoint.Zero;
            InitVillager(villager);
        }

        private void InitVillager(VillagerTypes villager)
        {
            switch(villager)
            {
                case VillagerTypes.Male:
                    MyVillagerPrefix = "MaleVillager";
                    break;

                case VillagerTypes.Female:
                    MyVillagerPrefix = "FemaleVillager";
                    break;

                case VillagerTypes.Child:
                    MyVillagerPrefix = "ChildVillager";
                    break;

                case VillagerTypes.Male_TillingField:
                case VillagerTypes.Male_TillingWater:
                    MyVillagerPrefix = "MaleVillager_Tilling";
                    break;
            }

            // Tilling villagers start on their Run down frame, and the other types start on their
            // Walk down frame.
            if(villager == VillagerTypes.Male_TillingField || villager == VillagerTypes.Male_TillingWater)
			{
                InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(MyVillagerPrefix + "_Run_Down_0.png"));
			}
			else
			{
                InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName(MyVillagerPrefix + "_Walk_Down_0.png"));
			}

            IsAntialiased = false;
            AnchorPoint = new CCPoint(0.5f, 0);

            CreateDirectionAnimations(MyUpAnimations, ItemDirections.Up);
            CreateDirectionAnimations(MyUpRightAnimations, ItemDirections.UpRight);
            CreateDirectionAnimations(MyRightAnimations, ItemDirections.Right);
            CreateDirectionAnimations(MyDownRightAnimations, ItemDirections.DownRight);
            CreateDirectionAnimations(MyDownAnimations, ItemDirections.Down);

            MyAnchorDiff = new CCPoint(0, 6);
        }

        protected override void CreateDirectionAnimations(Dictionary<ItemAnimations, CCAction> animations, ItemDirections direction)
        {
            string directionPrefix = GetDirectionPrefix(direction, true);

            // A fresh generator is made for each direction call, so every idle clip gets its own
            // delay of 0.5 to 0.75 seconds. This keeps tilling villagers out of step with each
            // other.
            CCFastRandom random = new CCFastRandom((int)General.GetRandomSeed());

            switch(VillagerType)
            {
                case VillagerTypes.Male_TillingField:
                    animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("VillagerField_Tilling_DownRight", 0.5f + (float)random.NextDouble() * 0.25f, 0, 1)));
                    // The CCSpeed wrapper starts at speed 1 and lets later code change the
                    // playback rate of the looping clip without rebuilding it.
                    animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation(MyVillagerPrefix, "Run", directionPrefix, 0.075f, 0, 3)), 1));
                    break;

                case VillagerTypes.Male_TillingWater:
                    animations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("VillagerWater_Tilling_DownRight", 0.5f + (float)random.NextDouble() * 0.25f, 0, 1)));
                    // Water tilling villagers use the WaterRun clip for walking instead of Run.
                    animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation(MyVillagerPrefix, "WaterRun", directionPrefix, 0.075f, 0, 3)), 1));
                    break;

                default:
                    // Idle reuses the Walk clip with a near-zero delay and no repeat, so it works
                    // as a still pose.
                    animations.Add(ItemAnimations.Idle, CreateAnimation(MyVillagerPrefix, "Walk", directionPrefix, float.Epsilon, 0, 0));
                    animations.Add(ItemAnimations.Walk, new CCSpeed(new CCRepeatForever(CreateAnimation(MyVillagerPrefix, "Walk", directionPrefix, 0.075f, 0, 3)), 1));                    
                    animations.Add(ItemAnimations.Sit, CreateAnimation(MyVillagerPrefix, "Sit", directionPrefix, 0.5f, 0, 1));
                    animations.Add(ItemAnimations.Run, new CCSpeed(new CCRepeatForever(CreateAnimation(MyVillagerPrefix, "Run", directionPrefix, 0.075f, 0, 3)), 1));
                    break;
            }
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            // The expected value is "RunFromFight,XxY". For example, "RunFromFight,120x40" stores
            // RunLocation (120,40) and returns false without reaching the base class.
            if(command.Name == "Action" && command.Value.StartsWith("RunFromFight"))
            {
                string[] values = command.Value.Split(',')[1].Split('x');
                RunLocation = new CCPoint(Convert.ToSingle(values[0], CultureInfo.InvariantCulture), Convert.ToSingle(values[1], CultureInfo.InvariantCulture));
                return false;
            }

            return base.ProcessSingleCommand(command);
        }

        public void RunAway()
        {
            if(CurrentAction != EnemyActions.Idle) return;

            // The walk command takes an offset, not an absolute point. With RunLocation (120,40)
            // and Position (100,50), the queued value is "Walk,1,20x-10".
            CCPoint moveLocation = RunLocation - Position;
            Commands.Add(new CNCommand("Action", "Walk,1," + moveLocation.X.ToString(CultureInfo.InvariantCulture) +
                "x" + moveLocation.Y.ToString(CultureInfo.InvariantCulture)));
            Commands.Add(new CNCommand("EnemyAction", "Death"));
            // Both queued commands are processed at once, so the walk starts before the death
            // action is reached.
            ProcessCommands();
        }

        /// <summary>
        /// After the base sets the direction, tilling villagers move their shadow 4 units down and
        /// 2 units sideways, with the side depending on FlipX.
        /// </summary>
        public override void SetDirection(ItemDirections direction)
        {
            base.SetDirection(direction);

            switch(VillagerType)
            {
                case VillagerTypes.Male_TillingField:
                case VillagerTypes.Male_TillingWater:
                    Shadow.Position += new CCPoint(FlipX ? 2 : -2, -4);
                    break;
            }
        }        
    }
}
