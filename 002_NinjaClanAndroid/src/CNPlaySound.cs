/*
 * An instant action that plays a named sound effect through the shared audio engine when it
 * starts, but only if PlaySound is set. The volume is passed to PlayEffect unchanged. It defaults
 * to -1 with the parameterized constructor, and the parameterless constructor leaves it at 0.
 */
using Cocos2D;
using CocosDenshion;

namespace SyteVik
{
	public class CNPlaySound : CCActionInstant
	{
		public string SoundName
		{
			get;
			set;
		}

		public bool PlaySound
		{
			get;
			set;
		}

		public float Volume
		{
			get;
			set;
		}

		public CNPlaySound() 
		{ 
			SoundName = "";
			PlaySound = true;

		}

		public CNPlaySound(string sound, bool playSound = true, float volume = -1)
		{
			SoundName = sound;
			PlaySound = playSound;
			Volume = volume;

		}

		protected CNPlaySound(CNPlaySound playSound) : base(playSound)
		{
			SoundName = playSound.SoundName;
			PlaySound = playSound.PlaySound;
			Volume = playSound.Volume;
		}

		protected internal override void StartWithTarget(CCNode target)
		{
			base.StartWithTarget(target);

			if (PlaySound)
			{
				CCSimpleAudioEngine.SharedEngine.PlayEffect(SoundName, false, Volume);
			}
		}

		public override CCFiniteTimeAction Reverse()
		{
			// The reverse keeps the name and flips PlaySound, but it does not carry Volume, so the
			// volume falls back to -1.
			return new CNPlaySound(SoundName, !PlaySound);
		}

		public override object Copy(ICCCopyable pZone)
		{
			if (pZone != null)
			{
				CNPlaySound playSound = (CNPlaySound)pZone;
				base.Copy(pZone);
				return playSound;
			}
			else return new CNPlaySound(this);
		}
	}
}
