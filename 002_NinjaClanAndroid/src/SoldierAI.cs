/*
 * Does nothing in level 1, section 1; everywhere else it runs the base enemy update.
 */
using Cocos2D;

namespace SyteVik
{
public class SoldierAI : EnemyAIBase
{
	public SoldierAI (CNLevel levelLayer) : base(levelLayer)
	{

	}

	public
	override void Update (float time)
	{
		if (Settings.LevelNo == 1 && Settings.SectionNo == 1)
			return;
		
		base.Update(time);
	}
}
}
