/*
 * Runs a mid-level boss whose only extra behaviour is player staring. The PlayerStaring command
 * sets the stare distance and point, then schedules or unschedules UpdatePlayersStaring. Each
 * frame that update walks players away from the point or turns them toward it. BossState starts as
 * InGame.
 */
using System;
using Cocos2D;

namespace SyteVik
{
    public class CNLevelMidBossBase : CNEnemySpriteBase
    {
        #region Fields

        protected float MyStareDistance;

        /// <summary>
        /// (0,0) means players stare at the boss's own position.
        /// </summary>
        protected CCPoint MyStarePosition = CCPoint.Zero;
        /// <summary>
        /// Boss position at the previous update; it is cleared when staring starts.
        /// </summary>
        protected CCPoint MyEnemyLastStarePosition = CCPoint.Zero;
        #endregion

        #region Properties

        public MidBossState BossState
        {
            get;
            set;
        }


        #endregion



        public CNLevelMidBossBase(CNLevel levelLayer)
            : base(levelLayer)
        {
            BossState = MidBossState.InGame;
        }

        public void StartPlayerStaring()
        {
            foreach (CNPlayerSprite player in AI.Players)
            {
                // Players waiting for user input are left alone.
                if (player.IsWaitingUserInputToContinue())
                    continue;

                player.ResetPlayerAction();
            }

            MyEnemyLastStarePosition = CCPoint.Zero;

            Schedule(UpdatePlayersStaring);
        }

        public void StopPlayerStaring()
        {
            Unschedule(UpdatePlayersStaring);
        }

        void UpdatePlayersStaring(float time)
        {
            foreach (CNPlayerSprite player in AI.Players)
            {
                if (player.CurrentPlayerAction == PlayerActions.Death)
                    continue;

                CCPoint realPlayerPosition = (MyStarePosition.X == 0 && MyStarePosition.Y == 0) ? RealPosition : MyStarePosition;
                CCPoint directionPoint = realPlayerPosition - player.RealPosition;

                bool updateDirection = false;

                if (MyStareDistance > 0)
                {
                    float distance = directionPoint.Length;

                    // Closer than the stare distance, players are pushed away at a quarter of
                    // MoveSpeed, scaled by the frame time.
                    if (distance < MyStareDistance)
                    {
                        directionPoint /= directionPoint.Length;
                        directionPoint *= (time * CNPlayerSprite.MoveSpeed / 4);

                        player.WalkPlayer(-directionPoint.X, -directionPoint.Y, 0.25f, false, true, true);
                    }
                    else
                    {
                        // A moving player goes idle when more than one unit past the distance or
                        // when the boss hasn't moved since last frame; otherwise it only turns.
                        if (player.CurrentPlayerAction != PlayerActions.Idle && (distance > MyStareDistance + 1 || MyEnemyLastStarePosition == RealPosition))
                            player.IdlePlayer(ItemDirections.None);
                        else
                            updateDirection = true;
                    }
                }
                else
                    updateDirection = true;

                if (updateDirection)
                {
                    ItemDirections newDirection = GetDirectionFromRatio(directionPoint, false);

                    if (player.Direction != newDirection)
                    {
                        // Degrees clockwise from straight up, compared with the direction's
                        // integer value; turning needs more than 5 degrees of difference to avoid
                        // flicker.
                        float newDegrees = -1.0f * CCMathHelper.ToDegrees((float)Math.Atan2(directionPoint.Y, directionPoint.X)) + 90;

                        if ((newDegrees < (int)newDirection && (int)newDirection - newDegrees > 5.0f) ||
                            (newDegrees > (int)newDirection && newDegrees - (int)newDirection > 5.0f))
                            player.SetDirection(newDirection);
                    }
                }
            }

            MyEnemyLastStarePosition = RealPosition;
        }

        protected override bool ProcessSingleCommand(CNCommand command)
        {
            if (command.Name == "Action" && command.Value.StartsWith("PlayerStaring"))
            {
                // Format "PlayerStaring,Start[,distance[,XxY]]", parsed with invariant culture;
                // any second field other than "Start" stops staring.
                string[] values = command.Value.Split(new char[] { ',' }, StringSplitOptions.None);

                if (values[1] == "Start")
                {
                    if (values.Length > 2)
                        MyStareDistance = Convert.ToSingle(values[2], System.Globalization.CultureInfo.InvariantCulture);
                    else
                        MyStareDistance = 0;

                    if (values.Length > 3)
                    {
                        string[] pointValues = values[3].Split(new char[] { 'x' }, StringSplitOptions.None);

                        MyStarePosition = new CCPoint(Convert.ToSingle(pointValues[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToSingle(pointValues[1], System.Globalization.CultureInfo.InvariantCulture));
                    }
                    else
                        MyStarePosition = CCPoint.Zero;

                    StartPlayerStaring();
                }
                else
                    StopPlayerStaring();

                // Returns false after handling, without passing the command to the base.
                return false;
            }

            return base.ProcessSingleCommand(command);
        }

        public override void Cleanup()
        {
            base.Cleanup();
        }
    }
}
