/*
 * Drives cart enemies. Each update removes carts marked Finished from the scene and from Members,
 * then advances the attack state of the rest. The group counts as finished once no carts remain.
 */
using System.Collections.Generic;

namespace SyteVik
{
    public class CartAI : EnemyAIBase
    {
        public CartAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        #region Private

        #endregion

        #region Base Overrides

        public override void Update(float time)
        {
            for (var i = 0; i < Members.Count; i++)
            {
                var cart = (CNCartSprite)Members[i];
                if (cart.Finished)
                {
                    cart.RemoveFromParentAndCleanup(true);
                    Members.Remove(cart);
                    // Stepping back keeps the cart that shifted into this slot from being skipped.
                    i--;
                    continue;
                }

                cart.UpdateAttackState(time, true);
            }
        }

        public override bool HasFinished()
        {
            return Members.Count == 0;
        }

        #endregion
    }
}
