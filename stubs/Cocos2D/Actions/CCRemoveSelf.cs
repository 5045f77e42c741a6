// Stand-in for Cocos2D-XNA's CCRemoveSelf (written from the game's calls): removes the target from its parent.
namespace Cocos2D
{
	public class CCRemoveSelf : CCActionInstant
	{
		private readonly bool MyCleanup;

		public CCRemoveSelf(bool cleanup = true)
		{
			MyCleanup = cleanup;
		}

		public override void Update(float time) => m_pTarget.RemoveFromParentAndCleanup(MyCleanup);
		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCRemoveSelf(MyCleanup);
	}
}
