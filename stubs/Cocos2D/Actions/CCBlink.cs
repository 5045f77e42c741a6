// Stand-in for Cocos2D-XNA's CCBlink (written from the game's calls): blinks the target a number of times.
namespace Cocos2D
{
	public class CCBlink : CCActionInterval
	{
		private readonly uint MyTimes;
		private bool MyOriginalVisible;

		public CCBlink(float duration, uint times) : base(duration) => MyTimes = times;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyOriginalVisible = target.Visible;
		}

		public override void Update(float time)
		{
			if (m_pTarget != null && MyTimes > 0)
			{
				float slice = 1f / MyTimes;
				m_pTarget.Visible = time % slice > slice / 2;
			}
		}

		// Leaves the target as visible as it was.
		public override void Stop()
		{
			if (m_pTarget != null)
			{
				m_pTarget.Visible = MyOriginalVisible;
			}
			base.Stop();
		}

		public override CCFiniteTimeAction Reverse() => new CCBlink(m_fDuration, MyTimes);
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCBlink(m_fDuration, MyTimes);
	}
}
