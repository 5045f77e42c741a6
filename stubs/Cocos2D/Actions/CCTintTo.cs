// Stand-in for Cocos2D-XNA's CCTintTo (written from the game's calls): changes the target's colour over time.
namespace Cocos2D
{
	public class CCTintTo : CCActionInterval
	{
		private readonly CCColor3B MyTo;
		private CCColor3B MyFrom;

		public CCTintTo(float duration, byte red, byte green, byte blue) : base(duration) => MyTo = new CCColor3B(red, green, blue);

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			if (target is ICCRGBAProtocol rgba)
			{
				MyFrom = rgba.Color;
			}
		}

		public override void Update(float time)
		{
			if (m_pTarget is ICCRGBAProtocol rgba)
			{
				rgba.Color = new CCColor3B((byte)(MyFrom.R + (MyTo.R - MyFrom.R) * time), (byte)(MyFrom.G + (MyTo.G - MyFrom.G) * time), (byte)(MyFrom.B + (MyTo.B - MyFrom.B) * time));
			}
		}

		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCTintTo(m_fDuration, MyTo.R, MyTo.G, MyTo.B);
	}
}
