/*
 * Uses the base enemy behaviour unchanged and only passes the level on to the base constructor.
 */
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
    public class SpiderAI : EnemyAIBase
    {
        public SpiderAI(CNLevel levelLayer) : base(levelLayer)
        { }
    }
}
