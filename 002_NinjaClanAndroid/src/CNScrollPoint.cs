/*
 * Holds one scroll point: its type and position, the characters and commands attached to it,
 * current and next scroll ranges, a player burst flag and an adjustment direction.
 */
using System.Collections.Generic;
using Cocos2D;

namespace SyteVik
{
	public class CNScrollPoint
	{
		public ScrollPointType Type { get; set; }
		public CCPoint Position { get; set; }
		public List<CNCharacter> Characters { get; set; }
		public List<CNCommand> Commands { get { return PCommands; } }
		public float ScrollRange { get; set; }
		public float NextScrollRange { get; set; }
		public bool PlayerBurst { get; set; }
		public ScrollPointAdjustmentDirection AdjustmentDirection { get; set; }

		private List<CNCommand> PCommands = new List<CNCommand>();

		/// <summary>
		/// Defaults to a Scroll point at the origin with zero ranges and no adjustment.
		/// </summary>
		public CNScrollPoint()
		{
			Type = ScrollPointType.Scroll;
			Position = CCPoint.Zero;
			Characters = new List<CNCharacter>();
			ScrollRange = 0;
			NextScrollRange = 0;
            PlayerBurst = false;
			AdjustmentDirection = ScrollPointAdjustmentDirection.None;
		}

		/// <summary>
		/// Sets only the character list, position and type; the other properties keep their type
		/// defaults.
		/// </summary>
		public CNScrollPoint(CCPoint position, ScrollPointType type)
			: base()
		{
			Characters = new List<CNCharacter>();
			Position = position;
			Type = type;
		}
	}
}
