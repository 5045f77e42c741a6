// Stand-in for Cocos2D-XNA's CCSequence (written from the game's calls): runs its parts one after another.
using System;
using System.Linq;

namespace Cocos2D
{
	public class CCSequence : CCActionInterval
	{
		private readonly CCAction[] MyActions;
		private int MyIndex;
		private float MyOffset;
		private bool MyPartStarted;
		private CCAction MyEndless;

		// Parts may be any action (the game passes values typed CCAction); an endless part (a repeat-forever) runs on forever.
		public CCSequence(params CCAction[] actions)
		{
			MyActions = actions.Where(a => a != null).ToArray();
			InitWithDuration(FiniteDuration());
		}

		private float FiniteDuration()
		{
			float duration = 0;
			foreach (var action in MyActions)
			{
				float time = action.RunTime;
				if (float.IsPositiveInfinity(time))
				{
					break;
				}
				duration += time;
			}
			return duration;
		}

		internal override float RunTime
		{
			get { return MyActions.Any(a => float.IsPositiveInfinity(a.RunTime)) ? float.PositiveInfinity : m_fDuration; }
		}

		public override bool IsDone => MyEndless == null && base.IsDone;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			m_fDuration = FiniteDuration();
			MyIndex = 0;
			MyOffset = 0;
			MyPartStarted = false;
			MyEndless = null;
		}

		public override void Step(float dt)
		{
			if (MyEndless != null)
			{
				MyEndless.Step(dt);
			}
			else
			{
				base.Step(dt);
			}
		}

		public override void Update(float time)
		{
			float elapsed = time * m_fDuration;
			int run = RunCount;
			while (MyIndex < MyActions.Length && MyEndless == null)
			{
				CCAction part = MyActions[MyIndex];
				if (!MyPartStarted)
				{
					MyPartStarted = true;
					part.StartWithTarget(m_pTarget);
					if (run != RunCount) return;
				}
				float duration = part.RunTime;
				if (float.IsPositiveInfinity(duration))
				{
					MyEndless = part;
					part.Step(0);
					return;
				}
				float local = duration > 0 ? (elapsed - MyOffset) / duration : 1;
				if (local < 1 && time < 1)
				{
					part.Update(Math.Max(0, local));
					return;
				}
				part.Update(1);
				if (run != RunCount) return;
				MyPartStarted = false;
				MyIndex++;
				MyOffset += duration;
				part.Stop();
				if (run != RunCount) return;
			}
		}

		public override void Stop()
		{
			if (MyPartStarted)
			{
				MyPartStarted = false;
				MyActions[MyIndex].Stop();
			}
			MyEndless = null;
			base.Stop();
		}

		public override CCFiniteTimeAction Reverse() => new CCSequence(Enumerable.Reverse(MyActions).Select(ReverseOf).ToArray());
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCSequence(MyActions.Select(a => a.Copy()).ToArray());
	}
}
