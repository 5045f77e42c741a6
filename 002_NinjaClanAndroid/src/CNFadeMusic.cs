/*
 * Fades the shared background music volume toward a target at a fixed rate, and can stop playback
 * once the target is reached. The duration and the direction are both fixed at construction from
 * the volume at that moment. Update adds to the live engine volume instead of interpolating from a
 * stored start. IsDone ends the action once the target is hit or the music is no longer playing.
 */
using System;
using CocosDenshion;
using Cocos2D;

namespace SyteVik
{
	public class CNFadeMusic : CCActionInterval
	{
		public float endVolume;
		public float fadeSpeed;
		public bool shouldStop;

		protected float direction = 1f;

		public CNFadeMusic() { }

		public CNFadeMusic(float volume, bool stop = true, float speed = 1f)
		{
			InitWithEndVolume(volume, stop, speed);
		}

		public CNFadeMusic(CNFadeMusic fadeMusic) : base(fadeMusic)
		{
			InitWithEndVolume(fadeMusic.endVolume, fadeMusic.shouldStop, fadeMusic.fadeSpeed);
		}

		bool InitWithEndVolume(float volume, bool stop, float speed)
		{
			// Going from volume 1.0 to 0.25 at speed 1 gives a duration of 0.75.
			float duration = Math.Abs(CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume - volume)/speed;
			if (InitWithDuration(duration))
			{
				endVolume = volume;
				fadeSpeed = speed;
				shouldStop = stop;

				// Equal volumes also select -1, so a zero-length fade counts as downward.
				if (endVolume <= CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume)
				{
					direction = -1;
				}

				return true;
			}

			return false;
		}

		public override void Update(float time)
		{
			if (CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying())
			{
				// The step added is progress·fadeSpeed·direction on top of the current volume, so
				// changes build up from call to call: from 0.5 with speed 1, direction -1 and time
				// 0.1, the next volume is 0.4.
				float volume = CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume + time * fadeSpeed * direction;
				bool finished = false;

				// Overshoot is clamped to endVolume and the fade is marked finished, which also
				// makes IsDone true.
				if ((direction == -1 && volume < endVolume) || (direction == 1 && volume > endVolume))
				{
					volume = endVolume;
					finished = true;
				}

				CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume = volume;

				if (shouldStop && finished)
				{
					CCSimpleAudioEngine.SharedEngine.StopBackgroundMusic(true);
				}
			}
		}

		public override bool IsDone
		{
			get 
			{
				return CCSimpleAudioEngine.SharedEngine.BackgroundMusicVolume == endVolume || !CCSimpleAudioEngine.SharedEngine.IsBackgroundMusicPlaying();
			}
		}

		public override object Copy(ICCCopyable zone)
		{
			if(zone != null)
			{
				var newAction = zone as CNFadeMusic;
				if (newAction == null) 
				{
					return null;
				}

				base.Copy(newAction);
				newAction.InitWithEndVolume(endVolume, shouldStop, fadeSpeed);

				return newAction;
			}

			return new CNFadeMusic(this);
		}

		public override CCFiniteTimeAction Reverse()
		{
			return new CNFadeMusic(endVolume, shouldStop, fadeSpeed);
		}
	}
}
