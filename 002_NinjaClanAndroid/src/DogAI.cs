/*
 * Each frame, dogs that are idle or walking are moved through the shared walk handling, with its
 * last flag false. Dogs doing any other action are left untouched here.
 */
using Cocos2D;

namespace SyteVik
{
    public class DogAI : EnemyAIBase
    {
        public DogAI(CNLevel levelLayer)
            : base(levelLayer)
        {
        }

        public override void Update(float time)
        {
            foreach (CNDogSprite dogSprite in Members)
            {
                switch (dogSprite.CurrentAction)
                {
                    case EnemyActions.Idle:
                    case EnemyActions.Walk:
                        UpdateWalkAction(dogSprite, time, false);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
