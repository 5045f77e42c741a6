// Stand-in for CocosDenshion's CCSimpleAudioEngine: plays nothing, remembers what it was asked to play.
using System;
using System.Collections.Generic;

namespace CocosDenshion
{
	public class CCSimpleAudioEngine
	{
		private static CCSimpleAudioEngine PSharedEngine;

		private readonly List<string> PPlayedEffects = new List<string>();
		private int MyLastEffectId;
		private float MyBackgroundMusicVolume = 1;
		private float MyEffectsVolume = 1;
		private bool MyMusicPlaying;

		public static CCSimpleAudioEngine SharedEngine { get { return PSharedEngine ?? (PSharedEngine = new CCSimpleAudioEngine()); } }
		// Every effect asked for, in order.
		public List<string> PlayedEffects { get { return PPlayedEffects; } }
		public string LastBackgroundMusic { get; private set; }
		public float BackgroundMusicVolume { get { return MyBackgroundMusicVolume; } set { MyBackgroundMusicVolume = Math.Clamp(value, 0f, 1f); } }
		public float EffectsVolume { get { return MyEffectsVolume; } set { MyEffectsVolume = Math.Clamp(value, 0f, 1f); } }

		public void PreloadEffect(string filePath) { }

		public int PlayEffect(string filePath) { return PlayEffect(filePath, false, -1); }
		public int PlayEffect(string filePath, bool loop) { return PlayEffect(filePath, loop, -1); }
		// Returns the id that StopEffect takes.
		public int PlayEffect(string filePath, bool loop, float volume)
		{
			PPlayedEffects.Add(filePath);
			MyLastEffectId++;
			return MyLastEffectId;
		}

		public void StopEffect(int soundId) { }

		public void StopAllLoopingEffects() { }

		public void PlayBackgroundMusic(string filePath, bool loop)
		{
			LastBackgroundMusic = filePath;
			MyMusicPlaying = true;
		}

		public void StopBackgroundMusic() { StopBackgroundMusic(false); }

		public void StopBackgroundMusic(bool releaseData) { MyMusicPlaying = false; }

		public void PauseBackgroundMusic() { MyMusicPlaying = false; }

		public void ResumeBackgroundMusic() { MyMusicPlaying = LastBackgroundMusic != null; }

		public bool IsBackgroundMusicPlaying() { return MyMusicPlaying; }
	}
}
