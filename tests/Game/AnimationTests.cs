using System.Collections.Generic;
using Cocos2D;
using SyteVik;
using Xunit;

namespace Tests.Game
{
    public class AnimationTests
    {
        // Runs the animation on a sprite and lists the frames it shows, in order.
        private static List<string> ShownFrames(CCAnimate animate, float delay)
        {
            var sprite = new CCSprite();
            var manager = new CCActionManager();
            var frames = new List<string>();
            manager.AddAction(animate, sprite, false);
            for (int step = 0; step < 100 && manager.NumberOfRunningActionsInTarget(sprite) > 0; step++)
            {
                manager.Update(delay / 4);
                string key = sprite.DisplayFrame?.FrameKey;
                if (key != null && (frames.Count == 0 || frames[frames.Count - 1] != key))
                    frames.Add(key);
            }
            return frames;
        }

        [Fact]
        public void FramesAreNamedPrefixUnderscoreIndex()
        {
            Assert.Equal(new[] { "LocationArrow_0.png", "LocationArrow_1.png", "LocationArrow_2.png" },
                ShownFrames(General.CreateAnimation("LocationArrow", 0.1f, 0, 2), 0.1f));
        }

        [Fact]
        public void StartAfterEndPlaysReversed()
        {
            Assert.Equal(new[] { "LocationArrow_2.png", "LocationArrow_1.png", "LocationArrow_0.png" },
                ShownFrames(General.CreateAnimation("LocationArrow", 0.1f, 2, 0), 0.1f));
        }

        [Fact]
        public void GroupNameAndDirectionMakeTheFrameName()
        {
            Assert.Equal(new[] { "Common_Smoke_All_3.png", "Common_Smoke_All_4.png" },
                ShownFrames(General.CreateAnimation("Common", "Smoke", "All", 0.1f, 3, 4), 0.1f));
        }
    }
}
