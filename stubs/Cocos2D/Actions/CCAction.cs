// Stand-in for Cocos2D-XNA's CCAction (written from the game's calls): the base of every action.
namespace Cocos2D
{
	public class CCAction : ICCCopyable
	{
		protected CCNode m_pTarget;

		// Bumped by StartWithTarget and Stop, so that a runner can tell that a step restarted or stopped an action.
		internal int RunCount;

		public CCAction() { }
		protected CCAction(CCAction action) => Tag = action.Tag;
		public int Tag { get; set; } = -1;

		public bool Paused { get; set; }

		public CCNode Target => m_pTarget;

		public CCNode OriginalTarget { get; private set; }

		public virtual bool IsDone => true;

		// The time this action needs when run as a part (infinite for the endless ones).
		internal virtual float RunTime => float.PositiveInfinity;

		protected internal virtual void StartWithTarget(CCNode target)
		{
			OriginalTarget = m_pTarget = target;
			RunCount++;
		}

		public virtual void Stop()
		{
			m_pTarget = null;
			RunCount++;
		}

		public virtual void Step(float dt) { }
		public virtual void Update(float time) { }

		public CCAction Copy()
		{
			var copy = (CCAction)Copy(null);
			copy.Tag = Tag;
			return copy;
		}

		// With a zone, copies this action's settings into it; without, returns a fresh copy.
		public virtual object Copy(ICCCopyable zone)
		{
			if (zone is CCAction action)
			{
				action.Tag = Tag;
				return action;
			}
			var copy = (CCAction)MemberwiseClone();
			copy.m_pTarget = copy.OriginalTarget = null;
			return copy;
		}
	}
}
