// Stand-in for Cocos2D-XNA's CCFiniteTimeAction (written from the game's calls): an action with a duration.
using System;

namespace Cocos2D
{
	public class CCFiniteTimeAction : CCAction
	{
		protected float m_fDuration;

		public CCFiniteTimeAction() { }
		protected CCFiniteTimeAction(CCFiniteTimeAction action) : base(action) => m_fDuration = action.m_fDuration;
		public float Duration => m_fDuration;
		internal override float RunTime => m_fDuration;
		public virtual CCFiniteTimeAction Reverse() => throw new NotSupportedException(GetType().Name + " has no reverse");

		public override object Copy(ICCCopyable zone)
		{
			if (zone is CCFiniteTimeAction action)
			{
				action.m_fDuration = m_fDuration;
			}
			return base.Copy(zone);
		}

		// The reverse of a part: a CCSpeed's is its ReverseSpeed.
		internal static CCAction ReverseOf(CCAction action) => action is CCSpeed speed ? speed.ReverseSpeed() : ((CCFiniteTimeAction)action).Reverse();
	}
}
