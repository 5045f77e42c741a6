// Stand-in for Cocos2D-XNA's CCRepeat (written from the game's calls): runs an action a number of times.
namespace Cocos2D
{
	public class CCRepeat : CCActionInterval
	{
		private readonly CCFiniteTimeAction MyInner;
		private readonly uint MyTimes;
		private uint MyDone;
		private bool MyInnerRunning;

		public CCRepeat(CCFiniteTimeAction action, uint times) : base(action.Duration * times)
		{
			MyInner = action;
			MyTimes = times;
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyDone = 0;
			MyInnerRunning = MyTimes > 0;
			if (MyInnerRunning)
			{
				MyInner.StartWithTarget(target);
			}
		}

		public override void Update(float time)
		{
			float total = time * MyTimes;
			int run = RunCount;
			while (MyInnerRunning && (time >= 1 || MyDone + 1 <= total))
			{
				MyInner.Update(1);
				if (run != RunCount) return;
				MyInnerRunning = false;
				MyDone++;
				MyInner.Stop();
				if (run != RunCount || MyDone >= MyTimes) return;
				MyInnerRunning = true;
				MyInner.StartWithTarget(m_pTarget);
				if (run != RunCount) return;
			}
			if (MyInnerRunning)
			{
				MyInner.Update(total - MyDone);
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

		public override CCFiniteTimeAction Reverse() => new CCRepeat(MyInner.Reverse(), MyTimes);
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCRepeat((CCFiniteTimeAction)MyInner.Copy(), MyTimes);
	}
}
