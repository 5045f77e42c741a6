// Stand-in for Cocos2D-XNA's CCGameStickStatus: one thumb stick's state.
namespace Cocos2D
{
	public struct CCGameStickStatus
	{
		public CCPoint Direction;
		public float Magnitude;
		public bool IsDown;
	}
}
