
namespace SyteVik
{
    /// <summary>
    /// The AI of a GroundHole object
    /// </summary>
    public class GroundHoleAI : NonEnemyAIBase
    {
        /// <summary>
        /// Constructor which assigns CNLevel to super's CNLevel
        /// </summary>
        /// <param name="levelLayer">Level to be assigned</param>
        public GroundHoleAI (CNLevel levelLayer)
            : base (levelLayer)
        {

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
