// Stand-in for Cocos2D-XNA's CCScaleTo (written from the game's calls): changes the target's scale over time.
namespace Cocos2D
{
	public class CCScaleTo : CCActionInterval
	{
		private readonly float MyEndScaleX;
		private readonly float MyEndScaleY;
		private float MyStartScaleX;
		private float MyStartScaleY;

		public CCScaleTo(float duration, float scale) : this(duration, scale, scale) { }

		public CCScaleTo(float duration, float scaleX, float scaleY) : base(duration)
		{
			MyEndScaleX = scaleX;
			MyEndScaleY = scaleY;
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyStartScaleX = target.ScaleX;
			MyStartScaleY = target.ScaleY;
		}

		public override void Update(float time)
		{
			if (m_pTarget != null)
			{
				m_pTarget.ScaleX = MyStartScaleX + (MyEndScaleX - MyStartScaleX) * time;
				m_pTarget.ScaleY = MyStartScaleY + (MyEndScaleY - MyStartScaleY) * time;
			}
		}

		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCScaleTo(m_fDuration, MyEndScaleX, MyEndScaleY);
	}
}
