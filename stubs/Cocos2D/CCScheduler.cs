// Stand-in for Cocos2D-XNA's CCScheduler: per-frame update targets and timed callbacks, pausable per target.
using System;
using System.Collections.Generic;

namespace Cocos2D
{
	public class CCScheduler
	{
		public const uint RepeatForever = uint.MaxValue;

		private class Timer
		{
			public Action<float> Selector;
			public object Target;
			public float Interval;
			public uint Repeat;
			public float Delay;
			public float Elapsed;
			public uint TimesExecuted;
			public bool Removed;
		}

		private readonly List<Timer> MyTimers = new List<Timer>();
		private readonly List<CCNode> MyUpdateTargets = new List<CCNode>();
		private readonly HashSet<object> MyPausedTargets = new HashSet<object>();

		// Calls selector every interval seconds (every frame when 0), first after delay (or interval), repeat + 1 times
		// or forever (RepeatForever). Scheduling a selector again for the same target restarts it with the new values.
		public void Schedule(Action<float> selector, object target, float interval, uint repeat, float delay, bool paused)
		{
			Unschedule(selector, target);
			SetPausedIfNew(target, paused);
			MyTimers.Add(new Timer { Selector = selector, Target = target, Interval = interval, Repeat = repeat, Delay = delay });
		}

		public void Unschedule(Action<float> selector, object target)
		{
			for (int i = MyTimers.Count - 1; i >= 0; i--)
			{
				Timer timer = MyTimers[i];
				if (timer.Target == target && timer.Selector == selector)
				{
					timer.Removed = true;
					MyTimers.RemoveAt(i);
				}
			}
		}

		// Calls target.Update(dt) each frame.
		public void ScheduleUpdateForTarget(CCNode target, bool paused)
		{
			if (!MyUpdateTargets.Contains(target))
			{
				SetPausedIfNew(target, paused);
				MyUpdateTargets.Add(target);
			}
		}

		// A target with nothing scheduled yet takes the paused state it is scheduled with; one that has
		// something scheduled keeps its own.
		private void SetPausedIfNew(object target, bool paused)
		{
			if (!MyUpdateTargets.Contains(target as CCNode) && !MyTimers.Exists(timer => timer.Target == target))
			{
				if (paused)
				{
					MyPausedTargets.Add(target);
				}
				else
				{
					MyPausedTargets.Remove(target);
				}
			}
		}

		public void UnscheduleAllForTarget(object target)
		{
			for (int i = MyTimers.Count - 1; i >= 0; i--)
			{
				if (MyTimers[i].Target == target)
				{
					MyTimers[i].Removed = true;
					MyTimers.RemoveAt(i);
				}
			}
			CCNode node = target as CCNode;
			if (node != null)
			{
				MyUpdateTargets.Remove(node);
			}
			MyPausedTargets.Remove(target);
		}

		// Pauses what the target has scheduled now; a target with nothing scheduled is not marked.
		public void PauseTarget(object target)
		{
			if (MyUpdateTargets.Contains(target as CCNode) || MyTimers.Exists(timer => timer.Target == target))
			{
				MyPausedTargets.Add(target);
			}
		}

		public void ResumeTarget(object target) { MyPausedTargets.Remove(target); }

		public void Update(float dt)
		{
			foreach (CCNode target in MyUpdateTargets.ToArray())
			{
				if (MyUpdateTargets.Contains(target) && !MyPausedTargets.Contains(target))
				{
					target.Update(dt);
				}
			}
			foreach (Timer timer in MyTimers.ToArray())
			{
				if (timer.Removed || MyPausedTargets.Contains(timer.Target))
				{
					continue;
				}
				timer.Elapsed += dt;
				float wait = timer.TimesExecuted == 0 && timer.Delay > 0 ? timer.Delay : timer.Interval;
				if (timer.Elapsed < wait)
				{
					continue;
				}
				float elapsed = timer.Elapsed;
				timer.Elapsed = 0;
				timer.TimesExecuted++;
				if (timer.Repeat != RepeatForever && timer.TimesExecuted > timer.Repeat)
				{
					Unschedule(timer.Selector, timer.Target);
				}
				timer.Selector(elapsed);
			}
		}
	}
}
