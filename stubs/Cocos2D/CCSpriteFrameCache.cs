// Stand-in for Cocos2D-XNA's CCSpriteFrameCache: sprite sheets are art and don't ship, so every frame name asked for
// is a blank placeholder frame of PlaceholderSize x PlaceholderSize that keeps its name (FrameKey).
using System.Collections.Generic;

namespace Cocos2D
{
	public class CCSpriteFrameCache
	{
		public const int PlaceholderSize = 32;

		private static CCSpriteFrameCache PSharedSpriteFrameCache;
		private readonly Dictionary<string, CCSpriteFrame> MyFrames = new Dictionary<string, CCSpriteFrame>();
		private readonly List<string> PLoadedFiles = new List<string>();
		private readonly CCTexture2D MyPlaceholderTexture = new CCTexture2D();

		public static CCSpriteFrameCache SharedSpriteFrameCache { get { return PSharedSpriteFrameCache ?? (PSharedSpriteFrameCache = new CCSpriteFrameCache()); } }
		// The sheet files the game asked for, in order.
		public List<string> LoadedFiles { get { return PLoadedFiles; } }

		public void AddSpriteFramesWithFile(string plist) { PLoadedFiles.Add(plist); }

		public CCSpriteFrame SpriteFrameByName(string name)
		{
			CCSpriteFrame frame;
			if (!MyFrames.TryGetValue(name, out frame))
			{
				frame = new CCSpriteFrame(MyPlaceholderTexture, new CCRect(0, 0, PlaceholderSize, PlaceholderSize), name);
				MyFrames[name] = frame;
			}
			return frame;
		}
	}
}
