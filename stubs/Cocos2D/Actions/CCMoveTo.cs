// Stand-in for Cocos2D-XNA's CCMoveTo (written from the game's calls): moves the target to a place over time.
namespace Cocos2D
{
	public class CCMoveTo : CCMoveBy
	{
		private readonly CCPoint MyEndPosition;

		public CCMoveTo(float duration, CCPoint position) : base(duration, position) => MyEndPosition = position;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			m_positionDelta = MyEndPosition - target.Position;
		}

		public override CCFiniteTimeAction Reverse() => throw new System.NotSupportedException("CCMoveTo has no reverse");
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCMoveTo(m_fDuration, MyEndPosition);
	}
}
