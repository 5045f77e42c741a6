using Cocos2D;
using SyteVik;

namespace SyteVik
{
    /// <summary>
    /// The ai that controls Galley Masters that are not enemies
    /// </summary>
    public class GalleyMasterAI : NonEnemyAIBase
    {
        /// <summary>
        /// Constructor which assigns the CNLevel sent to super's CNLevel
        /// </summary>
        /// <param name="levelLayer">Layer to be assigned</param>
        public GalleyMasterAI (CNLevel levelLayer)
            : base (levelLayer)
        {

        }

        /// <summary>
        /// Called every frame, calculate the next move of units, enemies (non-bosses)
        /// etc.
        /// </summary>
        /// <param name="time">Game ticking time</param>
        public override void Update (float time)
        {
            // Loop through all Galley Masters
            for (int i = 0; i < Members.Count; i++) {
                // Every member is cast to CNGalleyMasterSprite, so only Galley Master sprites may
                // be added to this AI.
                CNGalleyMasterSprite galleyMaster = (CNGalleyMasterSprite)Members [i];
                // Check Galley Master action
                switch (galleyMaster.CurrentAction) {
                // An idle Galley Master is pushed on each frame it is idle; the AI takes no other
                // action.
                case EnemyActions.Idle:
                    // Walk the Galley Master if idle
                    galleyMaster.ProceedWithAnimation ();
                    break;
                // A walking Galley Master is left alone here.
                case EnemyActions.Walk:
                    break;
                }
            }

            // The base update runs after the loop, so it sees any action change made this frame.
            base.Update (time);
        }

        /// <summary>
        /// Whether the AI works independent of the scroll point
        /// </summary>
        /// <returns>True every time</returns>
        public override bool IsScrollPointIndependent ()
        {
            return true;
        }
    }
}
