/*
 * Enemy AI that passes the level to EnemyAIBase and overrides nothing, keeping base behaviour.
 */
namespace SyteVik
{
    public class BruiserAI : EnemyAIBase
    {
        public BruiserAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        #region Private

        #endregion

        #region "Public Base Overrides"

        #endregion
    }
}
