using SyteVik;
using Cocos2D;

namespace SyteVik
{
    /// <summary>
    /// The AI of a man hole object.
    /// When a player is on top of it, chances are the player
    /// may fall down
    /// </summary>
    public class ManHoleAI : NonEnemyAIBase
    {
        /// <summary>
        /// Constructor which assigns the CNLevel sent to super's CNLevel
        /// </summary>
        /// <param name="levelLayer">Layer to be assigned</param>
        public ManHoleAI (CNLevel levelLayer)
            : base (levelLayer)
        {

        }

        /// <summary>
        /// Called every frame, calculate the next move of units, enemies (non-bosses)
        /// etc.
        /// </summary>
        /// <param name="time">Game ticking time</param>
        public override void Update (float time)
        {
            // Check if we need to run any AI
            if (Settings.IsAIDecider () && Settings.IsLocalPlay ()) {
                // A new generator is seeded on every frame. It is used only where this client
                // decides the AI in local play.
                CCFastRandom random =
                    new CCFastRandom ((int)General.GetRandomSeed ());

                // Loop for all man holes added
                for (int i = 0; i < Members.Count; i++) {
                    // The rectangle is centred on PositionX and rises from PositionY, with both
                    // sides equal to ContentSize.Height. Example: PositionX 100 and height 40 give
                    // x from 80 to 120.
                    CNManHoleSprite manHoleSprite =
                        (CNManHoleSprite)Members [i];
                    // Get manholes rectangle
                    CCRect manHoleRect = new CCRect (
                        manHoleSprite.PositionX -
                            manHoleSprite.ContentSize.Height / 2f,
                        manHoleSprite.PositionY,
                        manHoleSprite.ContentSize.Height,
                        // Note man hole will always be a square
                        manHoleSprite.ContentSize.Height);

                    // Loop through all AI players
                    foreach (CNPlayerSprite ai in AI.Players) {
                        // If the player is on walking state, and on top of the
                        // manhole
                        if (ai.CurrentPlayerAction == PlayerActions.Walk &&
                            !ai.Paused &&
                            manHoleRect.ContainsPoint (ai.RealPosition) &&
                            random.Next (100) > 95) {
                            // Update player and make it like they are falling
                            // to sewer.
                            ai.FallToSewer (manHoleSprite);
                        }
                    }
                }
            }

            // The base update runs every frame, even when this client does not decide the AI.
            base.Update (time);
        }

        /// <summary>
        /// Whether the AI works independent of the scroll point
        /// </summary>
        /// <returns>True every time</returns>
        public override bool IsScrollPointIndependent ()
        {
            return true;
        }

        /// <summary>
        /// Manholes don't have an ending point
        /// </summary>
        /// <returns>False every time</returns>
        public override bool HasFinished ()
        {
            // Man holes never report finished, so this AI keeps running.
            return false;
        }

        /// <summary>
        /// Add a new member to man hole.
        /// This overridden function additionally sets
        /// sprite to the ground layer 
        /// </summary>
        /// <param name="member">New member to be added</param>
        public override void AddMember (CNItemSpriteBase member)
        {
            // The member is registered with the base AI before it is moved to another layer.
            base.AddMember (member);

            // Move the item to the ground layer
            member.RemoveFromParentAndCleanup (false);
            // Passing false to the removal keeps the sprite's actions and schedules. The node must
            // be detached before it is added under GroundLayer.
            MyLevelLayer.GroundLayer.AddChild (member);
        }
    }
}
