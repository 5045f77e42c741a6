// Stand-in for Cocos2D-XNA's CCRotateTo (written from the game's calls): turns the target to an angle the short way round.
namespace Cocos2D
{
	public class CCRotateTo : CCActionInterval
	{
		private readonly float MyEndAngle;
		private float MyStartAngle;
		private float MyDiffAngle;

		public CCRotateTo(float duration, float deltaAngle) : base(duration) => MyEndAngle = deltaAngle;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyStartAngle = target.Rotation % 360;
			MyDiffAngle = (MyEndAngle - MyStartAngle) % 360;
			if (MyDiffAngle > 180) MyDiffAngle -= 360;
			if (MyDiffAngle < -180) MyDiffAngle += 360;
		}

		public override void Update(float time)
		{
			if (m_pTarget != null)
			{
				m_pTarget.Rotation = MyStartAngle + MyDiffAngle * time;
			}
		}

		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCRotateTo(m_fDuration, MyEndAngle);
	}
}
