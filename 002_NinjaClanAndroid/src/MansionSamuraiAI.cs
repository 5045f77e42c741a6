using Cocos2D;

namespace SyteVik
{
    /// <summary>
    /// Class responsible of controlling big samurai AI
    /// </summary>
    class MansionSamuraiAI : EnemyAIBase
    {
        /// <summary>
        /// Constructor for controlling samurai AI
        /// </summary>
        /// <param name="levelLayer">Current level layer</param>
        public MansionSamuraiAI (CNLevel levelLayer) : base (levelLayer)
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
            // The enemy must be a CNMansionSamuraiSprite, or the cast throws.
            CNMansionSamuraiSprite midSamurai =
                (CNMansionSamuraiSprite)enemy;

            // Get enemy count
            int playerCount = AI.GetEnemyCount (true);

            // Before the healthbar unveil
            if (!midSamurai.HasEnergyBar) {

                // First of all, normal AI to execute
                if (Settings.IsAIDecider ()) {
                    // Before the energy bar shows, the attack roll uses CCRandom rather than the
                    // shared generator, so the shared random order is not advanced.
                    switch (midSamurai.CurrentAction) {
                        case EnemyActions.Idle:
                        case EnemyActions.Walk:
                            // Maybe do an attack
                            if (CCRandom.Next (100) >
                                95f + Settings.DifficultyRatio) {
                                midSamurai.AttackItem ();
                                // Returning here skips the base AI for this frame.
                                return;
                            }
                            break;
                    }
                }
                // Don't execute other AI while healthbar is unveiling
                base.UpdateEnemy (enemy, time, random);
                // While the energy bar is hidden, no cloning or ground punch timing takes place.
                return;
            }

            // First of all, normal AI to execute
            switch (enemy.CurrentAction) {
                case EnemyActions.Idle:
                case EnemyActions.Walk:

                    // Get distance between enemy and it's target enemy
                    float distance =
                        CCPoint.Distance (midSamurai.TargetPlayer.RealPosition,
                        midSamurai.RealPosition);

                    // If the unit is not in a dead zone
                    if (!CheckCommonEnemyIdleAndWalkAI (
                        enemy, time, random, distance)) {
                        // If this is the authorized player
                        if (Settings.IsAIDecider ()) {

                            // Clone more enemies based on next enemy counter
                            midSamurai.CloneCounter -= time;

                            // Nothing here resets CloneCounter, so while it stays at or below zero
                            // the clone check repeats every frame.
                            if (midSamurai.CloneCounter <= 0f) {
                                // Integer division applies. Example: 3 players with ExtraEnemy
                                // give 1 + 4 / 2 = 3, and 2 players without it give 1 + 2 / 2 = 2.
                                int maxSpilitedHandleCount =
                                    1 +
                                        (AI.Players.Count +
                                        (Settings.ExtraEnemy ? 1 : 0)) / 2;

                                // At or below the limit a clone is always made. Above it, the roll
                                // must beat 75 + DifficultyRatio * 10.
                                if (playerCount <= maxSpilitedHandleCount ||
                                    random.Next (100) >
                                    75f + Settings.DifficultyRatio * 10f) {
                                    midSamurai.CloneSamurai ();
                                    break;
                                }
                            }
                            // The counter drops faster when playerCount is low. Example: with time
                            // 0.016 and playerCount 2, it drops by 0.032.
                            midSamurai.GroundPunchCounter -= time /
                                playerCount * 4f;

                            // Should we perform an attack
                            if (random.Next (100) >
                                95f + Settings.DifficultyRatio) {
                                midSamurai.AttackItem ();
                                // After an attack, the base AI is skipped for this frame.
                                break;
                            }
                        }
                        // Normal programming to be executed AI
                        base.UpdateEnemy (enemy, time, random);
                    }
                    break;
                // All other actions use only the base AI.
                default:
                    // Normal AI programming to be executed
                    base.UpdateEnemy (enemy, time, random);
                    break;
            }
        }
    }
}
