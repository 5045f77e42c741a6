// Stand-in for Cocos2D-XNA's CCJumpTo (written from the game's calls): jumps the target to a place.
namespace Cocos2D
{
	public class CCJumpTo : CCJumpBy
	{
		private readonly CCPoint MyEndPosition;

		public CCJumpTo(float duration, CCPoint position, float height, uint jumps = 1) : base(duration, position, height, jumps)
		{
			MyEndPosition = position;
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			m_delta = MyEndPosition - target.Position;
		}

		public override CCFiniteTimeAction Reverse() => throw new System.NotSupportedException("CCJumpTo has no reverse");
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCJumpTo(m_fDuration, MyEndPosition, m_height, m_jumps);
	}
}
