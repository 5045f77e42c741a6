/*
 * AI base whose Update override is empty, so derived non-enemy objects get no per-frame behaviour
 * from it.
 */
using Cocos2D;
using CocosDenshion;
using Microsoft.AppCenter.Analytics;
using ExitGames.Client.Photon;


using Xamarin.Essentials;

namespace SyteVik
{
    public class NonEnemyAIBase : AIBase
    {
        public NonEnemyAIBase(CNLevel levelLayer) : base(levelLayer)
        {
        }

        public override void Update(float time)
        {
        }
    }
}
