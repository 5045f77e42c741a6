namespace SyteVik
{
	/// <summary>
	/// Wolves (CNWolfSprite) use the common enemy AI: close in on their target, circle it and lunge.
	/// </summary>
	public class WolfAI : EnemyAIBase
	{
		public WolfAI(CNLevel levelLayer) : base(levelLayer)
		{
		}
	}
}
