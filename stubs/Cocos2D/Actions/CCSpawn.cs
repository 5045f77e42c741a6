// Stand-in for Cocos2D-XNA's CCSpawn (written from the game's calls): runs its parts together.
using System;
using System.Linq;

namespace Cocos2D
{
	public class CCSpawn : CCActionInterval
	{
		private readonly CCFiniteTimeAction[] MyActions;
		private bool[] MyRunning;

		public CCSpawn(params CCFiniteTimeAction[] actions)
		{
			MyActions = actions.Where(a => a != null).ToArray();
			MyRunning = new bool[MyActions.Length];
			InitWithDuration(MyActions.Select(a => a.RunTime).Where(t => !float.IsPositiveInfinity(t)).DefaultIfEmpty(0).Max());
		}

		private bool HasEndless => MyActions.Any(a => float.IsPositiveInfinity(a.RunTime));
		internal override float RunTime => HasEndless ? float.PositiveInfinity : m_fDuration;
		public override bool IsDone => base.IsDone && !HasEndless;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			int run = RunCount;
			for (int i = 0; i < MyActions.Length; i++)
			{
				MyRunning[i] = true;
				MyActions[i].StartWithTarget(target);
				if (run != RunCount) return;
			}
		}

		// The finite parts run on the spawn's clock, the endless ones on their own.
		public override void Step(float dt)
		{
			int run = RunCount;
			base.Step(dt);
			for (int i = 0; i < MyActions.Length && run == RunCount; i++)
			{
				if (MyRunning[i] && float.IsPositiveInfinity(MyActions[i].RunTime))
				{
					MyActions[i].Step(dt);
				}
			}
		}

		public override void Update(float time)
		{
			float elapsed = time * m_fDuration;
			int run = RunCount;
			for (int i = 0; i < MyActions.Length; i++)
			{
				float duration = MyActions[i].RunTime;
				if (!MyRunning[i] || float.IsPositiveInfinity(duration)) continue;
				float local = duration > 0 && time < 1 ? Math.Min(1, elapsed / duration) : 1;
				MyActions[i].Update(local);
				if (run != RunCount) return;
				if (local >= 1)
				{
					MyRunning[i] = false;
					MyActions[i].Stop();
					if (run != RunCount) return;
				}
			}
		}

		public override void Stop()
		{
			for (int i = 0; i < MyActions.Length; i++)
			{
				if (MyRunning[i])
				{
					MyRunning[i] = false;
					MyActions[i].Stop();
				}
			}
			base.Stop();
		}

		public override CCFiniteTimeAction Reverse() => new CCSpawn(MyActions.Select(a => a.Reverse()).ToArray());
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCSpawn(MyActions.Select(a => (CCFiniteTimeAction)a.Copy()).ToArray());
	}
}
