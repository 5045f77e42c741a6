using Cocos2D;


namespace SyteVik
{

    /// <summary>
    /// Class responsible of controlling midboss samurai AI
    /// </summary>
    public class MidSamuraiAI : EnemyAIBase
    {
        /// <summary>
        /// Constructor for controlling samurai AI
        /// </summary>
        /// <param name="levelLayer">Current level layer</param>
        public MidSamuraiAI (CNLevel levelLayer)
            : base (levelLayer)
        {

        }

        /// <summary>
        /// Per frame update method to control decision of midboss samurai's
        /// AI.
        /// </summary>
        /// <param name="enemy">Current enemy character</param>
        /// <param name="time">Game ticking time</param>
        /// <param name="random">Game wide random number
        /// generator object, which keeps the correct random number
        /// order.</param>
        protected override void UpdateEnemy (
            CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {

            // First of all, normal AI to execute
            switch (enemy.CurrentAction) {

                case EnemyActions.Idle:
                case EnemyActions.Walk:
                case EnemyActions.Block:
                    base.UpdateEnemy (enemy, time, random);

                // If unit has same action as it has before start, check if it's on
                // block state by foreign attack or wait state or we must block the
                // attack immediately.
                    switch (enemy.CurrentAction) {
                        case EnemyActions.Idle:
                        case EnemyActions.Walk:
                        case EnemyActions.Block:

                        bool foreignAttackClose = false;

                        // Check for any foreign attacks.
                        foreach (CNPlayerSprite player in AI.Players) {
                            // Check player attack state, and ancient battle state
                            if (player.CurrentPlayerAction ==
                                PlayerActions.Attack ||
                                player.CurrentPlayerAction ==
                                PlayerActions.JumpAttack) {

                                if (CCPoint.Distance (
                                    player.RealPosition, enemy.RealPosition) <
                                    enemy.ContentSize.Height &&
                                    enemy.CheckOpponentInFacingDirection (
                                    enemy.RealPosition,
                                    player.RealPosition)) {
                                    foreignAttackClose = true;
                                    break;
                                }
                            }

                            // Check items thrown by different players out here
                            foreach (CNThrowItem foreignThrowItem in
                                    player.ThrownItems) {

                                // And the item is close ahead.
                                if (CCPoint.Distance (
                                    foreignThrowItem.Position,
                                    enemy.RealPosition) <
                                    enemy.ContentSize.Height &&
                                    enemy.CheckOpponentInFacingDirection (
                                    enemy.RealPosition,
                                    foreignThrowItem.Position)) {
                                    // Set close attack variable
                                    foreignAttackClose = true;
                                    break;
                                }

                            }

                            if (foreignAttackClose) {
                                break;
                            }
                        }

                        // If any foreign attack maybe block, if not idle.
                        if (
                            (
                            // If there is attack close and enemy is not blocking
                            // maybe set It to be blocking or
                            foreignAttackClose &&
                                enemy.CurrentAction !=
                                EnemyActions.Block &&
                                random.Next (100) > 40 +
                                (((CNLevelMidBossBase)enemy).BossState == default ?
                                    10 : 0) +
                                Settings.DifficultyRatio * 20f
                                )
                                ||
                                (
                                !foreignAttackClose &&
                                // If something is near ahead and enemy is not blocking
                                // maybe set It to be blocking or
                                    EnemyActions.Block ==
                                    enemy.CurrentAction)) {
                            enemy.BlockItem (foreignAttackClose);

                            // Healthier enemies might want to attack on h immediately
                            if (!foreignAttackClose) {
                                if (random.Next (100) >
                                    90f + Settings.DifficultyRatio * 2f) {
                                    AI.PlayerAIStates [enemy.TargetPlayer].EnemiesCanAttack.Add (enemy);
                                }
                            }

                        }
                        break;
                    }
                    break;
                default:
                    // Normal AI programming to be executed
                    base.UpdateEnemy (enemy, time, random);
                    break;
            }
        }
    }
}
