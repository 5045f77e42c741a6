// Stand-in for Cocos2D-XNA's CCTextureCache: image files are art and don't ship, so each name gets a blank placeholder texture.
using System.Collections.Generic;

namespace Cocos2D
{
	public class CCTextureCache
	{
		private static CCTextureCache PSharedTextureCache;
		private readonly Dictionary<string, CCTexture2D> MyTextures = new Dictionary<string, CCTexture2D>();

		public static CCTextureCache SharedTextureCache { get { return PSharedTextureCache ?? (PSharedTextureCache = new CCTextureCache()); } }

		public CCTexture2D AddImage(string fileImage)
		{
			CCTexture2D texture;
			if (!MyTextures.TryGetValue(fileImage, out texture))
			{
				texture = new CCTexture2D();
				MyTextures[fileImage] = texture;
			}
			return texture;
		}

		public void RemoveTextureForKey(string textureKeyName) { MyTextures.Remove(textureKeyName); }

		public void RemoveUnusedTextures() { MyTextures.Clear(); }
	}
}
