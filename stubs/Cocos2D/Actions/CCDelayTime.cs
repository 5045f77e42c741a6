// Stand-in for Cocos2D-XNA's CCDelayTime (written from the game's calls): waits its duration.
namespace Cocos2D
{
	public class CCDelayTime : CCActionInterval
	{
		public CCDelayTime(float duration) : base(duration) { }
		public override CCFiniteTimeAction Reverse() => new CCDelayTime(m_fDuration);
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCDelayTime(m_fDuration);
	}
}
