/*
 * Holds sound effects and their numbered instances in static collections; the private constructor
 * prevents any instance from being created.
 */
#region Using Directives
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;
#endregion

namespace SyteVik
{
	public class SoundEngine
	{
		private SoundEngine()
		{
		}

		protected static List<SoundEffect>					MySoundEffects = new List<SoundEffect>();
		protected static Dictionary<int, SoundEffectInstance> MySoundEffectInstances = new Dictionary<int, SoundEffectInstance>();
		protected static int MySoundIdCounter = 1;
	}
}
