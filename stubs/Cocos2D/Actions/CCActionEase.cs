// Stand-in for Cocos2D-XNA's CCActionEase (written from the game's calls): runs an inner action on remapped time.
namespace Cocos2D
{
	public class CCActionEase : CCActionInterval
	{
		protected CCActionInterval m_pInner;

		public CCActionEase(CCActionInterval action) : base(action.Duration) => m_pInner = action;
		protected CCActionEase(CCActionEase ease) : base(ease) => m_pInner = (CCActionInterval)ease.m_pInner.Copy();
		internal override float RunTime => m_pInner.RunTime;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			m_pInner.StartWithTarget(target);
		}

		public override void Stop()
		{
			m_pInner.Stop();
			base.Stop();
		}

		public override void Update(float time) => m_pInner.Update(time);
		public override CCFiniteTimeAction Reverse() => new CCActionEase((CCActionInterval)m_pInner.Reverse());
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCActionEase(this);
	}
}
