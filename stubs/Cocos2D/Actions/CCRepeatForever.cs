// Stand-in for Cocos2D-XNA's CCRepeatForever (written from the game's calls): restarts its action whenever it ends.
namespace Cocos2D
{
	public class CCRepeatForever : CCActionInterval
	{
		private readonly CCAction MyInner;
		private bool MyInnerRunning;

		// The game passes values typed CCAction (a CCSpeed among them).
		public CCRepeatForever(CCAction action) => MyInner = action;
		public CCActionInterval InnerAction => MyInner as CCActionInterval;
		public override bool IsDone => false;
		internal override float RunTime => float.PositiveInfinity;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyInnerRunning = true;
			MyInner.StartWithTarget(target);
		}

		public override void Step(float dt)
		{
			int run = RunCount;
			MyInner.Step(dt);
			if (run != RunCount || !MyInner.IsDone) return;
			float overshoot = MyInner is CCActionInterval interval ? interval.Elapsed - interval.Duration : 0;
			MyInnerRunning = false;
			MyInner.Stop();
			if (run != RunCount) return;
			MyInnerRunning = true;
			MyInner.StartWithTarget(m_pTarget);
			if (run != RunCount) return;
			MyInner.Step(0);
			if (run == RunCount && overshoot > 0)
			{
				MyInner.Step(overshoot);
			}
		}

		public override void Stop()
		{
			if (MyInnerRunning)
			{
				MyInnerRunning = false;
				MyInner.Stop();
			}
			base.Stop();
		}

		public override CCFiniteTimeAction Reverse() => new CCRepeatForever(ReverseOf(MyInner));
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCRepeatForever(MyInner.Copy());
	}
}
