using Cocos2D;
using CocosDenshion;



namespace SyteVik
{
    public class NonEnemyAIBase : AIBase
    {
        public NonEnemyAIBase(CNLevel levelLayer) : base(levelLayer)
        {
        }

        public override void Update(float time)
        {
        }
    }
}
