/*
 * A galley-master enemy gets its patrol orientation and horizontal bounds from a "GalleyMaster"
 * level command, which then builds its idle, walk and whip animations. After that, each call to
 * ProceedWithAnimation draws a number from 0 to 99. Below 90 nothing changes, 90 to 94 starts a
 * walk to a random X between the bounds, and 95 to 99 swings the whip. Both the walk and the whip
 * run a sequence whose closing callback returns the sprite to its idle loop.
 */
using System;
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
    public class CNGalleyMasterSprite : CNEnemySpriteBase
    {
        GalleyMasterPatrolDirections MyPatrolDirection;
        float MyPatrolMinX;
        float MyPatrolMaxX;
        CCFastRandom MyRandom;
        int MyWhipSoundId;

        public CNGalleyMasterSprite(CNLevel levelLayer) : base(levelLayer)
        {
            InitGalleyMaster();
        }

        void InitGalleyMaster()
        {
            this.InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("GalleyMaster_Walk_UpRight_0.png"));

            IsAntialiased = false;
            this.AnchorPoint = new CCPoint(0.5f, 0f);

            // A 50% faster walk also shortens each patrol, because Patrol divides distance by this
            // speed.
            MoveSpeed *= 1.5f;

            MyAnchorDiff = new CCPoint(0, 16);

            MyRandom = new CCFastRandom((int)General.GetRandomSeed());
        }

        void InitAnimation()
        {
            // Each patrol orientation has one row of frames, up-right for vertical and down-right
            // otherwise, and all of them are stored as the right-facing set.
            ItemDirections direction = MyPatrolDirection == GalleyMasterPatrolDirections.Vertical ? ItemDirections.UpRight : ItemDirections.DownRight;
            string prefix = GetDirectionPrefix(direction);

            this.MyRightAnimations.Add(ItemAnimations.Idle, new CCRepeatForever(CreateAnimation("GalleyMaster", "Idle", prefix, 250.0f / 1000.0f, 0, 3)));
            this.MyRightAnimations.Add(ItemAnimations.Walk, new CCRepeatForever(CreateAnimation("GalleyMaster", "Walk", prefix, 100.0f / 1000.0f, 0, 3)));
            // The whip is not wrapped in a repeat, so SwingWhip can cast it to CCAnimate and
            // append a callback that runs once it ends.
            this.MyRightAnimations.Add(ItemAnimations.Whip, CreateAnimation("GalleyMaster", "Whip", prefix, 75.0f / 1000.0f, 0, 4));

            SetDirection(ItemDirections.Right);

            // Z-order falls as Y rises, so sprites lower on screen draw in front. Parent must
            // already be set when the command is processed.
            Parent.ReorderChild(this, General.ZOrderStart - (int)this.RealPosition.Y);

            CurrentAction = EnemyActions.Idle;
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            if (command.Name == "GalleyMaster")
            {
                // Expected form is "Orientation,minX,maxX", for example "Vertical,100,300". The
                // invariant culture makes a dot decimal parse on every locale.
                string[] args = command.Value.Split(',');
                this.MyPatrolDirection = (GalleyMasterPatrolDirections)Enum.Parse(typeof(GalleyMasterPatrolDirections), args[0]);
                this.MyPatrolMinX = Convert.ToSingle(args[1], System.Globalization.CultureInfo.InvariantCulture);
                this.MyPatrolMaxX = Convert.ToSingle(args[2], System.Globalization.CultureInfo.InvariantCulture);
                this.InitAnimation();
                return false;
            }

            return base.ProcessSingleCommand(command);
        }

        public void ProceedWithAnimation()
        { 
            int rand = MyRandom.Next(100);

            if (rand >= 90)
            {
                if (rand < 95)
                    Patrol();
                else
                    SwingWhip();
            }
        }

        public override void IdleItem()
        {
            // This clears the walk loop and any move or whip sequence before the idle loop starts.
            StopAllActions();

            RunAction(GetActionListFromDirection(this.Direction)[ItemAnimations.Idle]);

            CurrentAction = EnemyActions.Idle;
        }

        public void SwingWhip()
        {
            StopAllActions();

            CCCallFunc callback = new CCCallFunc(WhipSwingFinished);
            CCAnimate animation = (CCAnimate)GetActionListFromDirection(this.Direction)[ItemAnimations.Whip];

            CCSequence sequence = new CCSequence(animation, callback);
            RunAction(sequence);

            if (Settings.PlaySound)
            {
                if (LevelLayer.GetVisibleScreenRect().IntersectsRect(this.BoundingBox))
                {
                    if (MyWhipSoundId > 0)
                    {
                        // it may be called before the sound is finished. so stop it, so we can play the sound for current state
                        CCSimpleAudioEngine.SharedEngine.StopEffect(MyWhipSoundId);
                    }

                    // Next(3) yields 0 to 2, so one of Whip1, Whip2 or Whip3 plays, and only while
                    // the sprite is on screen.
                    CCSimpleAudioEngine.SharedEngine.PlayEffect("Whip" + (1 + MyRandom.Next(3)));
                }
            }

            CurrentAction = EnemyActions.Attack;
        }

        void WhipSwingFinished()
        {
            this.IdleItem();

            MyWhipSoundId = 0;
        }

        public void Patrol()
        {
            // With bounds 100 and 300 and a NextDouble of 0.25, the destination is 150.
            float destination = MyPatrolMinX + (MyPatrolMaxX - MyPatrolMinX) * (float)MyRandom.NextDouble();

            ItemDirections direction = destination < this.PositionX ? ItemDirections.Left : ItemDirections.Right;
            this.Direction = direction;

            StopAllActions();

            RunAction(GetActionListFromDirection(this.Direction)[ItemAnimations.Walk]);

            // Duration is distance over speed, so the pace stays constant: going from 250 to 150
            // at speed 50 takes 2 seconds. The looping walk animation runs as a separate action
            // until PatrolFinished idles the sprite.
            CCMoveTo moveToDestination = new CCMoveTo(this.Direction == ItemDirections.Right ? (destination - this.PositionX) / this.MoveSpeed : (this.PositionX - destination) / this.MoveSpeed, new CCPoint(destination, this.PositionY));
            CCCallFunc patrolFinished = new CCCallFunc(PatrolFinished);
            CCSequence sequence = new CCSequence(moveToDestination, patrolFinished);
            RunAction(sequence);

            CurrentAction = EnemyActions.Walk;
        }

        void PatrolFinished()
        {
            this.IdleItem();
        }
    }
}
