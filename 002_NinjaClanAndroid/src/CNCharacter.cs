/*
 * Holds one character to create in a level: its name, position, creation range, queued commands
 * and player count, which both constructors set to 1.
 */
using System.Collections.Generic;
using Cocos2D;

namespace SyteVik
{
    public class CNCharacter
    {
        public string Name { get; set; }
        public CCPoint Position { get; set; }
        public float CreationRange { get; set; }
        /// <summary>
        /// Returns the internal list, so callers fill it in place rather than replace it.
        /// </summary>
        public List<CNCommand> Commands { get { return PCommands; } }
        public int Players { get; set; }

        private List<CNCommand> PCommands = new List<CNCommand>();

        public CNCharacter()
        {
            Name = "";
            Position = CCPoint.Zero;
            Players = 1;
        }

        public CNCharacter(string name, CCPoint position)
        {
            Name = name;
            Position = position;
            Players = 1;
        }
    }
}
