// Stand-in for Cocos2D-XNA's CCHide (written from the game's calls): hides the target.
namespace Cocos2D
{
	public class CCHide : CCActionInstant
	{
		public override void Update(float time) => m_pTarget.Visible = false;
		public override CCFiniteTimeAction Reverse() => new CCShow();
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCHide();
	}
}
