/*
 * For each shop on screen, this opens the door when no enemies remain, closes it while enemies
 * exist, and lets players enter while it is open. Level scrolling is paused while any player is
 * counted inside a visible shop. In online play, enemies being present force every player back out
 * of the shops.
 */
using Cocos2D;

namespace SyteVik
{
    public class ShopAI : NonEnemyAIBase
    {
        public ShopAI(CNLevel levelLayer) : base(levelLayer)
        { }

        #region Public Methods

        public override void Update(float time)
        {
            int BadGuyCount = AI.GetEnemyCount(true);
            int PlayerCount = 0;
            CCRect Rect = MyLevelLayer.GetVisibleScreenRect();
            for (int i = 0; i < Members.Count; i++)
            {
                CNShopSprite shop = (CNShopSprite)Members[i];
                if (Rect.IntersectsRect(shop.BoundingBox))
                {
                    // Toggles only when the door state disagrees with the enemy count, so a door
                    // changes at most once per frame.
                    if ((BadGuyCount == 0 && !shop.IsDoorOpen) || (BadGuyCount > 0 && shop.IsDoorOpen))
                        shop.ChangeDoorState();
                    if (shop.IsDoorOpen)
                        shop.CheckPlayerEntries();
                    PlayerCount += shop.InPlayers.Count;
                }
                // The while loop ends only if ForcedExitFromShop removes that player from
                // InPlayers.
                if (!Settings.IsLocalPlay() && BadGuyCount > 0 && shop.InPlayers.Count > 0)
                {
                    PlayerCount -= shop.InPlayers.Count;
                    while (shop.InPlayers.Count > 0)
                    {
                        shop.InPlayers[0].ForcedExitFromShop();
                    }
                }
            }

            // PauseScroll is written only when it differs from the wanted state, so a steady count
            // causes no repeated writes.
            if (PlayerCount == 0 && MyLevelLayer.PauseScroll)
                MyLevelLayer.PauseScroll = false;
            else if (PlayerCount > 0 & !MyLevelLayer.PauseScroll)
                MyLevelLayer.PauseScroll = true;
            base.Update(time);
        }

        public override bool IsScrollPointIndependent()
        {
            return true;
        }

        #endregion
    }
}
