// Stand-in for Cocos2D-XNA's CCAnimation: a list of sprite frames and the delay between them (played by CCAnimate).
using System.Collections.Generic;

namespace Cocos2D
{
	public class CCAnimation
	{
		private readonly List<CCSpriteFrame> PFrames;

		public CCAnimation() { PFrames = new List<CCSpriteFrame>(); }

		public CCAnimation(List<CCSpriteFrame> frames, float delay)
		{
			PFrames = new List<CCSpriteFrame>(frames);
			DelayPerUnit = delay;
		}

		public List<CCSpriteFrame> Frames { get { return PFrames; } }
		public float DelayPerUnit { get; set; }
		public bool RestoreOriginalFrame { get; set; }
		public float Duration { get { return PFrames.Count * DelayPerUnit; } }

		public void AddSpriteFrame(CCSpriteFrame frame) { PFrames.Add(frame); }
	}
}
