using Cocos2D;

namespace SyteVik
{
    /// <summary>
    /// Adds no per-frame behaviour; it only reports being scroll-point independent.
    /// </summary>
    public class DoorAI : NonEnemyAIBase
    {
        public DoorAI(CNLevel levelLayer)
            : base(levelLayer)
        {
        }

        public override bool IsScrollPointIndependent()
        {
            return true;
        }
    }
}
