/*
 * Per-frame logic for a captain enemy. When this side decides AI, it counts down the captain's
 * octopus attack timer while the enemy is unpaused. While the captain is idle or walking, it looks
 * for the first player who is attacking close by, or who has a thrown item close by, that passes
 * the facing check. A threatened captain may tumble away from the threat; otherwise it sometimes
 * attacks. Base UpdateEnemy always runs afterwards.
 */
using Cocos2D;

namespace SyteVik
{
    class CaptainAI : EnemyAIBase
    {
        public CaptainAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        #region Private

        #endregion

        #region Base Overrides

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            // Only the decision block depends on Settings.IsAIDecider(); the base update at the
            // end runs either way.
            if (Settings.IsAIDecider())
            {
                if(enemy.Paused == false)
                    ((CNCaptainSprite)enemy).OctopusAttackCounter -= time;

                switch (enemy.CurrentAction)
                {
                    case EnemyActions.Idle:
                    case EnemyActions.Walk:
                        //Second see if we should defend against towards players attack
                        bool IsPlayerAttacking = false;
                        ItemDirections PlayerAttackingDirection = ItemDirections.Left;
                        foreach(var player in AI.Players)
                        {
                            if (player.CurrentPlayerAction == PlayerActions.Attack ||
                                player.CurrentPlayerAction == PlayerActions.JumpAttack)
                            {
                                // The enemy's height is the threat range, so with a height of 64 a
                                // player 50 away counts.
                                if (CCPoint.Distance(player.RealPosition, enemy.RealPosition) < enemy.ContentSize.Height)
                                {
                                    if (enemy.CheckOpponentInFacingDirection(enemy.RealPosition, player.RealPosition))
                                    {
                                        IsPlayerAttacking = true;
                                        // The direction points away from the player: a player to
                                        // the left of the enemy gives Right.
                                        PlayerAttackingDirection = player.PositionX < enemy.PositionX
                                            ? ItemDirections.Right
                                            : ItemDirections.Left;
                                        // A roll of 95 or below keeps the away direction and stops
                                        // scanning players; a higher roll flips it, so the tumble
                                        // heads toward the attacker.
                                        if (random.Next(100) <= 95)
                                            break;
                                        PlayerAttackingDirection =
                                            PlayerAttackingDirection == ItemDirections.Left
                                                ? ItemDirections.Right
                                                : ItemDirections.Left;
                                        break;
                                    }
                                }
                            }
                            // Thrown items are reached only when this player was not an in-range
                            // attacker. The direction starts as Left and becomes Right only for an
                            // item left of the enemy.
                            foreach (var throwItem in player.ThrownItems)
                            {
                                if (CCPoint.Distance(throwItem.Position, enemy.RealPosition) < enemy.ContentSize.Height)
                                {
                                    if (enemy.CheckOpponentInFacingDirection(enemy.RealPosition, throwItem.Position))
                                    {
                                        IsPlayerAttacking = true;
                                        if (throwItem.PositionX < enemy.PositionX)
                                            PlayerAttackingDirection = ItemDirections.Right;
                                        break;
                                    }
                                }
                            }
                            if (IsPlayerAttacking)
                                break;
                        }

                        // The retreat roll must beat 85 plus five times the difficulty ratio, so a
                        // ratio of 1 needs a roll above 90.
                        if (IsPlayerAttacking && random.Next(100) > (85f + (Settings.DifficultyRatio * 5f)))
                        {
                            //Retreat
                            var targetPosition = new CCPoint((PlayerAttackingDirection == ItemDirections.Left ? -1f : 1f), -0.5f + (float)random.NextDouble());
                            ((CNCaptainSprite)enemy).TumbleCaptain(targetPosition);
                        }
                        else if (CCRandom.Next(100) > 95f + Settings.DifficultyRatio)
                        {
                            enemy.AttackItem();
                        }
                        break;
                }
            }
            base.UpdateEnemy(enemy, time, random);
        }

        #endregion
    }
}
