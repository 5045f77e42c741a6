// Stand-in for Cocos2D-XNA's CCAnimate (written from the game's calls): shows an animation's frames on the target sprite in turn.
using System;
using System.Collections.Generic;

namespace Cocos2D
{
	public class CCAnimate : CCActionInterval
	{
		private readonly CCAnimation MyAnimation;
		private CCSpriteFrame MyOriginalFrame;
		private int MyFrameIndex;

		public CCAnimate(CCAnimation animation) : base(animation.Duration) => MyAnimation = animation;

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);
			m_fDuration = MyAnimation.Duration;
			MyOriginalFrame = (target as CCSprite)?.DisplayFrame;
			MyFrameIndex = -1;
		}

		public override void Update(float time)
		{
			List<CCSpriteFrame> frames = MyAnimation.Frames;
			if (m_pTarget is CCSprite sprite && frames.Count > 0)
			{
				int index = Math.Min(frames.Count - 1, (int)(time * frames.Count));
				if (index != MyFrameIndex)
				{
					MyFrameIndex = index;
					sprite.DisplayFrame = frames[index];
				}
			}
		}

		public override void Stop()
		{
			if (MyAnimation.RestoreOriginalFrame && m_pTarget is CCSprite sprite && MyOriginalFrame != null)
			{
				sprite.DisplayFrame = MyOriginalFrame;
			}
			base.Stop();
		}

		public override CCFiniteTimeAction Reverse()
		{
			var frames = new List<CCSpriteFrame>(MyAnimation.Frames);
			frames.Reverse();
			return new CCAnimate(new CCAnimation(frames, MyAnimation.DelayPerUnit) { RestoreOriginalFrame = MyAnimation.RestoreOriginalFrame });
		}

		public override object Copy(ICCCopyable zone) => zone != null ? base.Copy(zone) : new CCAnimate(MyAnimation);
	}
}
