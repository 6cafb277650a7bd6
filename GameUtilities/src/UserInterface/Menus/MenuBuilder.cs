using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace GameUtilities.UserInterface.Menus
{
    /// <summary>
    /// Works out the row heights and column widths needed to lay out a grid of menu items without
    /// overlap, and produces positions relative to the menu.
    /// </summary>
    public abstract class MenuBuilder
    {
        protected List<int> menuItemHeights = new List<int>();
        protected List<int> menuItemWidths = new List<int>();
        protected Vector2 cursorSize = Vector2.Zero;
        protected List<Vector2>[] relPositions;
        private Vector2 margins = new Vector2(2, 2);

        public Vector2 Margins
        {
            get
            {
                return margins;
            }
            set
            {
                margins = value;
            }
        }

        public Vector2 CursorSize
        {
            get
            {
                return cursorSize;
            }
            set
            {
                cursorSize = value;
            }
        }

        public void FindCursorSize(IMenuItem sampleCursor)
        {
            this.cursorSize = new Vector2(sampleCursor.ScreenWidth, sampleCursor.ScreenHeight);
        }

        /// <summary>
        /// Each given menu item will be placed one after the other such that
        /// none of them overlap. The final position of each item will be returned.
        /// Note that these positions are RELATIVE - they do not incorporate
        /// the final position of the overall menu this is part of.
        /// </summary>
        public virtual List<Vector2>[] RespaceMenuItems(
            List<IMenuItem>[] menuItems)
        {
            menuItemHeights.Clear();
            menuItemWidths.Clear();
            findHeights(menuItems);
            findWidths(menuItems);
            relPositions = new List<Vector2>[menuItems.Length];
            for (int i = 0; i < relPositions.Length; i ++)
            {
                relPositions[i] = new List<Vector2>();
            }
            return relPositions;
        }

        private void findHeights(List < IMenuItem > [] menuItems)
        {
            foreach (List<IMenuItem> column in menuItems)
            {
                findMaxHeightOfCellInColumn(column);
            }
        }

        /// <summary>
        /// Row i takes the tallest cell in that row across all columns, and is never shorter than
        /// the cursor height. Example: cursor 16, margin 2, items 12 and 20 high give a row height
        /// of 22.
        /// </summary>
        private void findMaxHeightOfCellInColumn(List<IMenuItem> column)
        {
            for (int i = 0; i < column.Count; i ++)
            {
                if (i >= menuItemHeights.Count)
                {
                    // The first column that reaches row i starts that row at the cursor height
                    // plus the margin.
                    menuItemHeights.Add((int)cursorSize.Y + (int)margins.Y);
                }
                int menuItemHeight = column[i].ScreenHeight + (int)margins.Y;
                if (menuItemHeight > menuItemHeights[i])
                {
                    menuItemHeights[i] = menuItemHeight;
                }
            }
        }

        private void findWidths(List < IMenuItem > [] menuItems)
        {
            for (int i = 0; i < menuItems.Length; i ++)
            {
                findColumnWidth(i, menuItems[i]);
            }
        }

        /// <summary>
        /// Columns are processed in order, so x always equals menuItemWidths.Count whenever a new
        /// width entry is added. The width of column x is its widest item plus the cursor width and
        /// the margin.
        /// </summary>
        private void findColumnWidth(int x, List<IMenuItem> menuItems)
        {
            if (x >= menuItemWidths.Count)
            {
                menuItemWidths.Add(0);
            }
            foreach (IMenuItem item in menuItems)
            {
                int itemWidth = item.ScreenWidth + (int)cursorSize.X
                    + (int)margins.X;
                if (itemWidth > menuItemWidths[x])
                {
                    menuItemWidths[x] = itemWidth;
                }
            }
        }
    }
}
