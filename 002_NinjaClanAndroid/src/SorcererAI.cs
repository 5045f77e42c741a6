/*
 * Adds a teleport to the archer behaviour for walking or idle enemies, decided only on the
 * deciding side. After the archer update, the enemy may teleport instead of walking. This needs a
 * new walk target, an old target that was on screen, a long distance to the new target and a
 * passing random roll. The new target must also lie inside none of the level's collision polygons.
 */
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
    public class SorcererAI : ArcherAI
    {
        public SorcererAI(CNLevel levelLayer) : base(levelLayer)
        { }

        protected override void UpdateEnemy(CNEnemySpriteBase enemy, float time, CCFastRandom random)
        {
            switch (enemy.CurrentAction)
            {
                case EnemyActions.Walk:
                case EnemyActions.Idle:
                    // Saved before the base update so that a new target chosen by it can be
                    // detected.
                    CCPoint TargetPosition = enemy.TargetPosition;
                    base.UpdateEnemy(enemy, time, random);
                    if (Settings.IsAIDecider() && enemy.CurrentAction == EnemyActions.Walk)
                    {
                        // The old target must have been visible and must differ from the new one,
                        // so the check runs only on the frame a new target is picked.
                        if (MyLevelLayer.GetVisibleScreenRect().ContainsPoint(TargetPosition) && TargetPosition != enemy.TargetPosition)
                        {
                            // The target must be more than 2.5 × SizeConstant away, and
                            // random.Next(100) must exceed 90 + 3 * DifficultyRatio. With
                            // DifficultyRatio 1 the threshold is 93, so 6 values in 100 teleport.
                            if ((enemy.TargetPosition - enemy.RealPosition).Length > General.SizeConstant * 2.5f && random.Next(100) > 90 + 3 * Settings.DifficultyRatio)
                            {
                                bool CanTransport = true;
                                // A target inside any polygon, of any type, blocks the teleport;
                                // the first hit ends both loops.
                                foreach (var polygonDictionaryItem in MyLevelLayer.Polygons)
                                {
                                    foreach (Collision polygon in polygonDictionaryItem.Value)
                                    {
                                        if (polygon.IsPointInPolygon(enemy.TargetPosition, polygon.Points.ToArray()))
                                        {
                                            CanTransport = false;
                                            break;
                                        }
                                    }
                                    if (!CanTransport)
                                        break;
                                }

                                if (CanTransport)
                                {
                                    ((CNSorcererSprite)enemy).TransportSorcerer();
                                    break;
                                }
                            }
                        }
                    }
                    break;

                default:
                    base.UpdateEnemy(enemy, time, random);
                    break;
            }
        }
    }
}
