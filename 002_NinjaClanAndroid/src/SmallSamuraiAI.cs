/*
 * Adds defensive reactions to the base enemy update for walking, idle or blocking enemies, but
 * only on the side that makes AI decisions and only in the Main game type. After the base update,
 * it looks for the first player attack or thrown item close ahead of the enemy and records where
 * it is. When danger is close and a roll passes, a second roll chooses between tumbling roughly
 * sideways to the threat and blocking. A block is dropped once no danger is near.
 */
using System;
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
    public class SmallSamuraiAI : EnemyAIBase
    {
        public SmallSamuraiAI(CNLevel levelLayer) : base(levelLayer)
        { }

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {   
            switch (enemy.CurrentAction)
            {
                case EnemyActions.Walk:
                case EnemyActions.Idle:
                case EnemyActions.Block:
                    {
                        base.UpdateEnemy(enemy, time, random);
                        // Elsewhere only the base update runs, so the enemy never blocks or
                        // tumbles on its own there.
                        if (Settings.IsAIDecider() && General.GameType == GameType.Main)
                        {
                            switch (enemy.CurrentAction)
                            {
                                case EnemyActions.Walk:
                                case EnemyActions.Idle:
                                case EnemyActions.Block:
                                    {
                                        bool IsDangerClose = false;
                                        // Keeps the position of the threat that was found, so the
                                        // tumble direction can be worked out from it.
                                        CCPoint DangerPoint = CCPoint.Zero;
                                        foreach (CNPlayerSprite player in AI.Players)
                                        {
                                            if (player.CurrentPlayerAction == PlayerActions.Attack || player.CurrentPlayerAction == PlayerActions.JumpAttack)
                                            {
                                                if (CCPoint.Distance(player.RealPosition, enemy.RealPosition) < enemy.ContentSize.Height && enemy.CheckOpponentInFacingDirection(enemy.RealPosition, player.RealPosition))
                                                {
                                                    DangerPoint = player.RealPosition;
                                                    IsDangerClose = true;
                                                    break;
                                                }
                                            }
                                            foreach (CNThrowItem item in player.ThrownItems)
                                            {
                                                if (CCPoint.Distance(item.Position, enemy.RealPosition) < enemy.ContentSize.Height && enemy.CheckOpponentInFacingDirection(enemy.RealPosition, item.Position))
                                                {
                                                    DangerPoint = item.Position;
                                                    IsDangerClose = true;
                                                    break;
                                                }
                                            }
                                            if (IsDangerClose)
                                                break;
                                        }
                                        // React roll: random.Next(100) > 85 + DifficultyRatio * 5.
                                        // With DifficultyRatio 1 the threshold is 90, so 9 values
                                        // in 100 (91 to 99) react.
                                        if ((IsDangerClose && enemy.CurrentAction != EnemyActions.Block && random.Next(100) > 85 + Settings.DifficultyRatio * 5))
                                        {
                                            // Second roll picks a tumble over a block: it must
                                            // exceed 60 + DifficultyRatio * 5, so with
                                            // DifficultyRatio 1 the threshold is 65 and 34 values
                                            // in 100 tumble.
                                            if (IsDangerClose && random.Next(100) > 60 + Settings.DifficultyRatio * 5)
                                            {
                                                // Turns the direction to the danger into an angle
                                                // measured from straight up and growing clockwise.
                                                // For danger directly right, Atan2 gives 0° and
                                                // CounterAngle is 90. For danger up and left, Atan2
                                                // gives 135° and the result is -45, which is wrapped
                                                // to 315.
                                                float CounterAngle = 90 - (float)(Math.Atan2((DangerPoint.Y - enemy.RealPosition.Y), (DangerPoint.X - enemy.RealPosition.X)) * 180 / Math.PI);
                                                if (CounterAngle < 0)
                                                    CounterAngle += 360;
                                                // Adds 80 to 99 degrees to a random side, so the
                                                // tumble runs roughly across the line to the threat;
                                                // for example 90 + 85 gives 175.
                                                float AngleVariance = (random.Next(100) > 50 ? 1 : -1) * (80 + random.Next(20));
                                                // The rotated vector's X and Y are passed to
                                                // TumbleSamurai as the tumble direction.
                                                CCPoint SamuraiCounter = CCPoint.RotateByAngle(new CCPoint(1, 0), CCPoint.Zero, CounterAngle + AngleVariance);
                                                ((CNSmallSamuraiSprite)enemy).TumbleSamurai(SamuraiCounter.X, SamuraiCounter.Y, true);
                                            }
                                            else
                                                enemy.BlockItem(IsDangerClose);
                                            // Leaves the inner switch, so the release branch below
                                            // is skipped.
                                            break;
                                        }
                                        else if ((!IsDangerClose && enemy.CurrentAction == EnemyActions.Block))
                                        {
                                            // Still blocking with nothing near, so the block is
                                            // released.
                                            enemy.BlockItem(IsDangerClose);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                default:
                    base.UpdateEnemy(enemy, time, random);
                    break;
            }
        }
    }
}
