// Stand-in for Cocos2D-XNA's CCRotateBy (written from the game's calls): turns the target by an angle over time.
namespace Cocos2D
{
	public class CCRotateBy : CCActionInterval
	{
		private readonly float MyAngle;
		private float MyStartAngle;

		public CCRotateBy(float duration, float deltaAngle) : base(duration) => MyAngle = deltaAngle;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyStartAngle = target.Rotation;
		}

		public override void Update(float time)
		{
			if (m_pTarget != null)
			{
				m_pTarget.Rotation = MyStartAngle + MyAngle * time;
			}
		}

		public override CCFiniteTimeAction Reverse() => new CCRotateBy(m_fDuration, -MyAngle);
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCRotateBy(m_fDuration, MyAngle);
	}
}
