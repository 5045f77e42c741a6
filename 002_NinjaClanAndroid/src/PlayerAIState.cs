/*
 * Holds shared collections of enemy sprites: enemies grouped by ring key, enemies due to change
 * target angle, enemies that may attack and enemies attacking now, plus a count. The collections
 * are created once and exposed by reference without setters, so callers change them in place.
 * Reset clears them rather than replacing them.
 */
using System.Collections.Generic;

namespace SyteVik
{
    public class PlayerAIState
    {
        private Dictionary<int, List<CNEnemySpriteBase>> PEnemyTargetRings;
        private List<CNEnemySpriteBase> PEnemiesToChangeTargetAngle;
        private List<CNEnemySpriteBase> PEnemiesCanAttack;
        private List<CNEnemySpriteBase> PEnemiesCurrentlyAttack;
        public Dictionary<int, List<CNEnemySpriteBase>> EnemyTargetRings
        {
            get
            {
                return PEnemyTargetRings;
            }
        }
        public List<CNEnemySpriteBase> EnemiesToChangeTargetAngle
        {
            get
            {
                return PEnemiesToChangeTargetAngle;
            }
        }
        public List<CNEnemySpriteBase> EnemiesCanAttack
        {
            get
            {
                return PEnemiesCanAttack;
            }
        }
        public List<CNEnemySpriteBase> EnemiesCurrentlyAttack
        {
            get
            {
                return PEnemiesCurrentlyAttack;
            }
        }

        public int CurrentEnemyCount { get; set; }

        public PlayerAIState()
        {
            this.PEnemiesToChangeTargetAngle = new List<CNEnemySpriteBase>();
            this.PEnemiesCanAttack = new List<CNEnemySpriteBase>();
            this.PEnemiesCurrentlyAttack = new List<CNEnemySpriteBase>();

            this.CurrentEnemyCount = 0;

            // Only ring keys 1 and 2 exist, so an indexer lookup of any other key throws
            // KeyNotFoundException unless a caller adds that key.
            this.PEnemyTargetRings = new Dictionary<int, List<CNEnemySpriteBase>>();
            this.PEnemyTargetRings.Add(1, new List<CNEnemySpriteBase>());
            this.PEnemyTargetRings.Add(2, new List<CNEnemySpriteBase>());
        }

        /// <summary>
        /// The ring keys stay and only their lists are emptied. CurrentEnemyCount is kept unless
        /// resetEnemyCount is true.
        /// </summary>
        public void Reset(bool resetEnemyCount = false)
        {
            foreach (var tList in this.PEnemyTargetRings.Values)
            {
                tList.Clear();
            }
            this.PEnemiesToChangeTargetAngle.Clear();
            this.PEnemiesCanAttack.Clear();
            this.PEnemiesCurrentlyAttack.Clear();
            if (resetEnemyCount)
            {
                this.CurrentEnemyCount = 0;
            }
        }
    }
}
