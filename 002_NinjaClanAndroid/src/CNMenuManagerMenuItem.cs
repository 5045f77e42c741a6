using Cocos2D;

namespace SyteVik
{
    /// <summary>
    /// A menu item and its neighbours for gamepad/keyboard navigation (CNMenuManager.MenuItems).
    /// </summary>
    public class CNMenuManagerMenuItem
    {
        public CCMenuItem MenuItem;
        public CCMenuItem TopItem;
        public CCMenuItem BottomItem;
        public CCMenuItem LeftItem;
        public CCMenuItem RightItem;

        public CNMenuManagerMenuItem(CCMenuItem menuItem, CCMenuItem topItem, CCMenuItem bottomItem, CCMenuItem leftItem, CCMenuItem rightItem)
        {
            MenuItem = menuItem;
            TopItem = topItem;
            BottomItem = bottomItem;
            LeftItem = leftItem;
            RightItem = rightItem;
        }
    }
}
