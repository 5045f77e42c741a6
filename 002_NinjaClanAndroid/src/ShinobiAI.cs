/*
 * Adds a blocking reaction on top of the base enemy behaviour. The base update runs first, and the
 * blocking logic applies only when the enemy is walking, idle or blocking before and after it. In
 * that case every player is scanned for an attack or a thrown item close ahead of the enemy. The
 * enemy then randomly starts a block while danger is close, or drops its block once the danger is
 * gone. Every other action falls straight through to the base update.
 */
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
    public class ShinobiAI : EnemyAIBase
    {
        public ShinobiAI(CNLevel levelLayer) : base(levelLayer)
        { }

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            switch (enemy.CurrentAction)
            {
                case EnemyActions.Walk:
                case EnemyActions.Idle:
                case EnemyActions.Block:
                    {
                        // The base update may change the action, so the inner switch tests the
                        // state again before reacting.
                        base.UpdateEnemy(enemy, time, random);
                        switch (enemy.CurrentAction)
                        {
                            case EnemyActions.Walk:
                            case EnemyActions.Idle:
                            case EnemyActions.Block:
                                {
                                    // Danger means a player attacking, or one of a player's thrown
                                    // items, closer than the enemy's content height and on the
                                    // side the enemy faces; the first match ends both loops.
                                    bool IsDangerClose = false;
                                    foreach (CNPlayerSprite player in AI.Players)
                                    {
                                        if (player.CurrentPlayerAction == PlayerActions.Attack || player.CurrentPlayerAction == PlayerActions.JumpAttack)
                                        {
                                            if (CCPoint.Distance(player.RealPosition, enemy.RealPosition) < enemy.ContentSize.Height && enemy.CheckOpponentInFacingDirection(enemy.RealPosition, player.RealPosition))
                                            {
                                                IsDangerClose = true;
                                                break;
                                            }
                                        }
                                        foreach (CNThrowItem item in player.ThrownItems)
                                        {
                                            if (CCPoint.Distance(item.Position, enemy.RealPosition) < enemy.ContentSize.Height && enemy.CheckOpponentInFacingDirection(enemy.RealPosition, item.Position))
                                            {
                                                IsDangerClose = true;
                                                break;
                                            }
                                        }
                                        if (IsDangerClose)
                                            break;
                                    }
                                    // Block roll: random.Next(100) must exceed 40, plus 10 during
                                    // the boss entrance animation, plus DifficultyRatio * 20. With
                                    // DifficultyRatio 0.5 outside the entrance, the threshold is
                                    // 50, so 49 of 100 values (51 to 99) block. The cast needs the
                                    // enemy to be a CNLevelMidBossBase whenever this roll is
                                    // reached. The second clause releases a block that has no
                                    // danger near it.
                                    if (IsDangerClose && enemy.CurrentAction != EnemyActions.Block && (random.Next(100) > 40 + ((((CNLevelMidBossBase)enemy).BossState == MidBossState.EntranceAnimation) ? 10 : 0) + Settings.DifficultyRatio * 20) ||
                                        (!IsDangerClose && enemy.CurrentAction == EnemyActions.Block))
                                    {
                                        // The same call covers starting and ending a block;
                                        // IsDangerClose tells the two cases apart.
                                        enemy.BlockItem(IsDangerClose);
                                    }
                                }
                                break;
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
