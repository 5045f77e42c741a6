using Cocos2D;

namespace SyteVik
{
    /// <summary>
    /// The level 3 end boss: once transformed it howls when its howl counter runs out (the howl calls the wolves),
    /// now and then attacks, and otherwise moves like a common enemy.
    /// </summary>
    class WereWolfAI : EnemyAIBase
    {
        public WereWolfAI(CNLevel levelLayer) : base(levelLayer)
        {
        }

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            CNWereWolfSprite wereWolf = (CNWereWolfSprite)enemy;

            if (Settings.IsAIDecider() && wereWolf.WereWolfTransformed && !wereWolf.IsWereWolfRunning)
            {
                switch (wereWolf.CurrentAction)
                {
                    case EnemyActions.Idle:
                    case EnemyActions.Walk:
                        wereWolf.HowlCounter -= time;
                        if (wereWolf.HowlCounter <= 0f)
                        {
                            wereWolf.HowlWereWolf();
                            return;
                        }
                        if (random.Next(100) > 95f + Settings.DifficultyRatio)
                        {
                            wereWolf.AttackItem();
                            return;
                        }
                        break;
                }
            }

            base.UpdateEnemy(enemy, time, random);
        }
    }
}
