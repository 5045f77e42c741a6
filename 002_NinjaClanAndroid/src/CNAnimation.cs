/*
 * Turns a list of sprite frames and timing settings into a Cocos2D action. GetAnimation builds a
 * CCAnimation that shows each frame for FrameInterval seconds, then wraps it according to
 * RepeatType: play once, loop, or loop with a wait before each play. In the waiting modes the
 * sprite can be shown only while it animates. The wait for RandomDelay is drawn from one generator
 * that every instance shares.
 */
using System.Collections.Generic;
using Cocos2D;

namespace SyteVik
{
    public class CNAnimation
    {
        public float FrameInterval { get; set; }
        public AnimationRepeatType RepeatType { get; set; }
        public float DelayStart { get; set; }
        public float DelayEnd { get; set; }
        public List<CCSpriteFrame> AnimationFrames { get; set; }
        public bool HiddenWhenNotAnimating { get; set; }

        /// <summary>
        /// Static, so all animations draw from one sequence seeded by General.GetRandomSeed.
        /// </summary>
        protected static CCFastRandom MyRandom = new CCFastRandom((int)General.GetRandomSeed());

        public CNAnimation(AnimationRepeatType repeatType, float frameInterval, float delayStart, float delayEnd, bool hidden)
        {
            RepeatType = repeatType;
            FrameInterval = frameInterval;
            DelayStart = delayStart;
            DelayEnd = delayEnd;
            HiddenWhenNotAnimating = hidden;
            AnimationFrames = new List<CCSpriteFrame>();
        }

        public CCAction GetAnimation()
        {
            CCAnimation animation = new CCAnimation();
            // When the frames finish, the sprite returns to the frame it showed before the
            // animation started.
            animation.RestoreOriginalFrame = true;
            animation.DelayPerUnit = FrameInterval;
            foreach (CCSpriteFrame animationFrame in AnimationFrames)
                animation.AddSpriteFrame(animationFrame);
            CCAction action = null;
            switch (RepeatType)
            {
                case AnimationRepeatType.None:
                    action = new CCAnimate(animation);
                    break;
                case AnimationRepeatType.Continuous:
                    action = new CCRepeatForever(new CCAnimate(animation));
                    break;
                case AnimationRepeatType.FixedDelay:
                    // Instant fades to full opacity before each play and to zero after it keep the
                    // sprite visible only while frames run.
                    if (HiddenWhenNotAnimating)
                        action = new CCRepeatForever(new CCSequence(new CCDelayTime(DelayStart), new CCFadeTo(0, 255), new CCAnimate(animation), new CCFadeTo(0, 0)));
                    else
                        action = new CCRepeatForever(new CCSequence(new CCDelayTime(DelayStart), new CCAnimate(animation)));
                    break;
                case AnimationRepeatType.RandomDelay:
                    if (HiddenWhenNotAnimating)
                        action = new CCRepeatForever(new CCSequence(new CCDelayTime(DelayStart + (float)MyRandom.NextDouble() * (DelayEnd - DelayStart)), new CCFadeTo(0, 255), new CCAnimate(animation), new CCFadeTo(0, 0)));
                    else
                        action = new CCRepeatForever(new CCSequence(new CCDelayTime(DelayStart + (float)MyRandom.NextDouble() * (DelayEnd - DelayStart)), new CCAnimate(animation)));
                    break;
            }
            // A RepeatType that matches no case leaves this null.
            return action;
        }
    }
}
