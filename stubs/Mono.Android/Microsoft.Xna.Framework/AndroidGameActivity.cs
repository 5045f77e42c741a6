// Stand-in for MonoGame's Android activity (Microsoft.Xna.Framework.AndroidGameActivity); its lifecycle is Activity's.
using Android.App;

namespace Microsoft.Xna.Framework
{
	public class AndroidGameActivity : Activity
	{
		// The game this activity shows; on a phone its looper runs the game's frames, here the host does.
		public static Game Game { get; set; }
	}
}
