/*
 * Sprite showing an open sewer entrance, anchored at its bottom centre with antialiasing off.
 * HasChangedParent is only stored here.
 */
using Cocos2D;

namespace SyteVik
{
    class CNManHoleSprite : CNItemSpriteBase
    {
        public bool HasChangedParent
        {
            get;
            set;
        }

        public CNManHoleSprite(CNLevel levelLayer)
            : base(levelLayer)
        {
            InitManHole();
        }

        void InitManHole()
        {
            InitWithSpriteFrame(CCSpriteFrameCache.SharedSpriteFrameCache.SpriteFrameByName("SewerEntrance_0_Open.png"));

            IsAntialiased = false;
            AnchorPoint = new CCPoint(0.5f, 0);
        }
    }
}
