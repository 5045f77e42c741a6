/*
 * Manages boy and girl villagers. Dead ones are removed from the scene and from the member list.
 * Idle ones run away when a threat comes within an eighth of the game area width: an attacking
 * player, a hurting thrown item from a player or enemy, or an attacking enemy. Other villager
 * types get only the base update. HasFinished reports whether every villager is dead.
 */
using Cocos2D;

namespace SyteVik
{
    public class VillagerAI : NonEnemyAIBase
    {
        public VillagerAI(CNLevel levelLayer) : base(levelLayer)
        { }

        public override void Update(float time)
        {
            for (int i = 0; i < Members.Count; i++)
            {
                CNVillagerSprite villager = (CNVillagerSprite)Members[i];
                switch (villager.VillagerType)
                {
                    case VillagerTypes.Boy:
                    case VillagerTypes.Girl:
                        if (villager.CurrentAction == EnemyActions.Death)
                        {
                            villager.RemoveFromParentAndCleanup(true);
                            // Removing at i and stepping i back keeps the loop from skipping the
                            // villager that moves into slot i.
                            Members.RemoveAt(i);
                            i--;
                        }
                        else if (villager.CurrentAction == EnemyActions.Idle)
                        {
                            foreach (CNPlayerSprite player in AI.Players)
                            {
                                if (player.CurrentPlayerAction == PlayerActions.Attack || player.CurrentPlayerAction == PlayerActions.JumpAttack)
                                {
                                    // The flight radius is GameAreaSize.Width / 8; for a width of
                                    // 1024 that is 128 units, measured from the villager's
                                    // Position.
                                    if (CCPoint.Distance(villager.Position, player.RealPosition) < General.GameAreaSize.Width / 8)
                                    {
                                        villager.RunAway();
                                        // Moves on to the next player, skipping this player's
                                        // thrown items once the villager has already been told to
                                        // run.
                                        continue;
                                    }
                                }
                                foreach (CNThrowItem item in player.ThrownItems)
                                {
                                    if (item.CanHurt && CCPoint.Distance(villager.Position, item.Position) < General.GameAreaSize.Width / 8)
                                    {
                                        villager.RunAway();
                                    }
                                }
                            }
                            // Only groups derived from EnemyAIBase are scanned; non-enemy groups
                            // such as this one are skipped.
                            foreach (AIBase ai in AI.Members)
                            {
                                if (ai is EnemyAIBase)
                                {
                                    foreach (CNEnemySpriteBase enemy in ai.Members)
                                    {
                                        // An enemy that is attacking close enough triggers flight;
                                        // otherwise its hurting thrown items are checked.
                                        if (enemy.CurrentAction == EnemyActions.Attack && CCPoint.Distance(villager.Position, enemy.RealPosition) < General.GameAreaSize.Width / 8)
                                            villager.RunAway();
                                        else
                                        {
                                            foreach (CNThrowItem item in enemy.ThrownItems)
                                            {
                                                if (item.CanHurt && CCPoint.Distance(villager.Position, item.Position) < General.GameAreaSize.Width / 8)
                                                {
                                                    villager.RunAway();
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }
            base.Update(time);
        }

        public override bool IsScrollPointIndependent()
        {
            return true;
        }

        /// <summary>
        /// True only when every member is in the Death action, and also true for an empty list. The
        /// cast needs every member to be a CNVillagerSprite.
        /// </summary>
        public override bool HasFinished()
        {
            bool HasFinished = true;
            foreach (CNItemSpriteBase member in Members)
            {
                HasFinished = ((CNVillagerSprite)member).CurrentAction == EnemyActions.Death;
                if (!HasFinished)
                    break;
            }
            return HasFinished;
        }
    }
}
