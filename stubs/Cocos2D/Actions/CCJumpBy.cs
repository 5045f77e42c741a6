// Stand-in for Cocos2D-XNA's CCJumpBy (written from the game's calls): moves the target by a distance in parabolic jumps.
namespace Cocos2D
{
	public class CCJumpBy : CCActionInterval
	{
		protected CCPoint m_delta;
		protected readonly float m_height;
		protected readonly uint m_jumps;
		private CCPoint MyPreviousOffset;

		public CCJumpBy(float duration, CCPoint position, float height, uint jumps = 1) : base(duration)
		{
			m_delta = position;
			m_height = height;
			m_jumps = jumps;
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyPreviousOffset = CCPoint.Zero;
		}

		public override void Update(float time)
		{
			if (m_pTarget != null)
			{
				float part = time * m_jumps % 1f;
				var offset = new CCPoint(m_delta.X * time, m_delta.Y * time + m_height * 4 * part * (1 - part));
				m_pTarget.Position = m_pTarget.Position + (offset - MyPreviousOffset);
				MyPreviousOffset = offset;
			}
		}

		public override CCFiniteTimeAction Reverse() => new CCJumpBy(m_fDuration, -m_delta, m_height, m_jumps);
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCJumpBy(m_fDuration, m_delta, m_height, m_jumps);
	}
}
