// Stand-in for Cocos2D-XNA's CCMoveBy (written from the game's calls): moves the target by a distance over time.
namespace Cocos2D
{
	public class CCMoveBy : CCActionInterval
	{
		protected CCPoint m_positionDelta;
		private float MyPreviousTime;

		public CCMoveBy(float duration, CCPoint position) : base(duration) => m_positionDelta = position;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyPreviousTime = 0;
		}

		// Adds the share of the distance since the last update, so that other changes of the position add up with it.
		public override void Update(float time)
		{
			if (m_pTarget != null)
			{
				m_pTarget.Position = m_pTarget.Position + m_positionDelta * (time - MyPreviousTime);
				MyPreviousTime = time;
			}
		}

		public override CCFiniteTimeAction Reverse() => new CCMoveBy(m_fDuration, -m_positionDelta);
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCMoveBy(m_fDuration, m_positionDelta);
	}
}
