// Stand-in for Cocos2D-XNA's CCShow (written from the game's calls): makes the target visible.
namespace Cocos2D
{
	public class CCShow : CCActionInstant
	{
		public override void Update(float time) => m_pTarget.Visible = true;
		public override CCFiniteTimeAction Reverse() => new CCHide();
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCShow();
	}
}
