// Stand-in for Cocos2D-XNA's CCSpriteFrameCache: sprite sheets are art and don't ship, so every frame name asked for
// is a blank placeholder frame of PlaceholderSize x PlaceholderSize that keeps its name (FrameKey), unless a sheet's
// .plist (data) ships in Content/: then the frames it lists get the sizes written there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Cocos2D
{
	public class CCSpriteFrameCache
	{
		public const int PlaceholderSize = 32;

		private static CCSpriteFrameCache PSharedSpriteFrameCache;
		private readonly Dictionary<string, CCSpriteFrame> MyFrames = new Dictionary<string, CCSpriteFrame>();
		private readonly CCTexture2D MyPlaceholderTexture = new CCTexture2D();

		public static CCSpriteFrameCache SharedSpriteFrameCache { get { return PSharedSpriteFrameCache ?? (PSharedSpriteFrameCache = new CCSpriteFrameCache()); } }

		public void AddSpriteFramesWithFile(string plist)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Content", plist);
			if (!File.Exists(path))
				return;
			// <plist><dict><key>frames</key><dict> (<key>name</key><dict>…<key>frame</key><string>{{x,y},{w,h}}</string>…</dict>)*
			XElement frames = XDocument.Load(path).Root.Element("dict").Elements("key").First(key => key.Value == "frames").ElementsAfterSelf("dict").First();
			foreach (XElement key in frames.Elements("key"))
			{
				XElement frameKey = key.ElementsAfterSelf("dict").First().Elements("key").First(item => item.Value == "frame");
				string[] values = frameKey.ElementsAfterSelf("string").First().Value.Split(new[] { '{', '}', ',' }, StringSplitOptions.RemoveEmptyEntries);
				MyFrames[key.Value] = new CCSpriteFrame(MyPlaceholderTexture, new CCRect(float.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture),
					float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(values[3], System.Globalization.CultureInfo.InvariantCulture)), key.Value);
			}
		}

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
