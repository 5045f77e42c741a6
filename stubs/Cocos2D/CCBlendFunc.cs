// Stand-in for Cocos2D-XNA's CCBlendFunc: a source/destination blend pair (kept, never drawn).
using Microsoft.Xna.Framework.Graphics;

namespace Cocos2D
{
	public struct CCBlendFunc
	{
		public static readonly CCBlendFunc AlphaBlend = new CCBlendFunc(Blend.One, Blend.InverseSourceAlpha);
		public static readonly CCBlendFunc NonPremultiplied = new CCBlendFunc(Blend.SourceAlpha, Blend.InverseSourceAlpha);

		public Blend Source;
		public Blend Destination;

		public CCBlendFunc(Blend source, Blend destination)
		{
			Source = source;
			Destination = destination;
		}
	}
}
