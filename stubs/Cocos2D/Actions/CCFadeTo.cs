// Stand-in for Cocos2D-XNA's CCFadeTo (written from the game's calls): changes the target's opacity over time.
namespace Cocos2D
{
	public class CCFadeTo : CCActionInterval
	{
		private readonly byte MyToOpacity;
		private byte MyFromOpacity;

		public CCFadeTo(float duration, byte opacity) : base(duration) => MyToOpacity = opacity;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			MyFromOpacity = target is ICCRGBAProtocol rgba ? rgba.Opacity : (byte)255;
		}

		public override void Update(float time)
		{
			if (m_pTarget is ICCRGBAProtocol rgba)
			{
				rgba.Opacity = (byte)(MyFromOpacity + (MyToOpacity - MyFromOpacity) * time);
			}
		}

		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCFadeTo(m_fDuration, MyToOpacity);
	}
}
