/*
 * Keeps a list of sprites from the level layer named "Skeleton" whose position lies inside the
 * visible screen rect. The list is rebuilt at construction and whenever the scroll position
 * changes, and other code reads it through LayingSkeletons.
 */
using CocosDenshion;
using Cocos2D;
using System.Collections.Generic;

namespace SyteVik
{
    public class SkeletonAI : EnemyAIBase
    {
        private CCPoint MyLastScrollPosition = CCPoint.Zero;
        private List<CNSprite> PLayingSkeletons = new List<CNSprite>();
        public List<CNSprite> LayingSkeletons
        {
            get { return PLayingSkeletons; }
        }

        public SkeletonAI(CNLevel levelLayer) : base(levelLayer)
        {
            UpdateLayingSkeletonList();
        }

        private void UpdateLayingSkeletonList()
        {
            // Cleared first, so a missing or empty Skeleton layer leaves the list empty.
            PLayingSkeletons.Clear();
            CNLevelLayer SkeletonLayer = MyLevelLayer.GetLevelLayerWithName("Skeleton");
            if (SkeletonLayer != null && SkeletonLayer.ChildrenCount > 0)
            {
                CCRect Rect = MyLevelLayer.GetVisibleScreenRect();
                foreach (CNSprite item in SkeletonLayer.Children)
                {
                    if (Rect.ContainsPoint(item.Position))
                        PLayingSkeletons.Add(item);
                }
            }
        }

        #region Public Methods

        public override void Update(float time)
        {
            // Rebuilds only when the scroll position has moved since the last rebuild, so a still
            // screen costs no scan.
            if (MyLevelLayer.ScrollPosition != MyLastScrollPosition)
            {
                UpdateLayingSkeletonList();
                MyLastScrollPosition = MyLevelLayer.ScrollPosition;
            }
            base.Update(time);
        }
        
        public override void CleanUp()
        {
            // Emptied before the base cleanup runs.
            PLayingSkeletons.Clear();
            base.CleanUp();
        }

        #endregion
    }
}
