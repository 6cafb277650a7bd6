using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameUtilities.UserInterface.Menus
{
    /// <summary>
    /// Measures menu items, laid out as an array of columns, and produces positions relative to the
    /// menu. FindCursorSize should be called first so that cursorSize is set.
    /// </summary>
    public abstract class MenuBuilder
    {
        protected List<Vector2>[] relPositions;
        protected int[] menuItemWidths;
        protected int[] menuItemHeights;
        protected Vector2 cursorSize;

        public virtual List<Vector2>[] RespaceMenuItems(List<IMenuItem>[] menuItems)
        {
            this.createANewRelMenuLocationsArray(menuItems.Length);
            this.findWidthAndHeightOfAllUncheckedMenuObjects(menuItems);
            return this.relPositions;
        }

        private void createANewRelMenuLocationsArray(int numberOfColumns)
        {
            this.menuItemWidths = new int[numberOfColumns];
            this.menuItemHeights = new int[numberOfColumns];
            this.relPositions = new List<Vector2>[numberOfColumns];
            for (int index = 0; index < numberOfColumns; ++index)
                this.relPositions[index] = new List<Vector2>();
        }

        public void FindCursorSize(IMenuItem sampleCursor)
        {
            this.cursorSize = sampleCursor.Size;
        }

        /// <summary>
        /// Each width is the widest item in its column, and each height the tallest item in its row
        /// across all columns.
        /// </summary>
        private void findWidthAndHeightOfAllUncheckedMenuObjects(List<IMenuItem>[] menuItems)
        {
            for (int x = 0; x < menuItems.Length; x++)
            {
                this.menuItemWidths[x] = 0;
                for (int y = 0; y < menuItems[x].Count; y++)
                {
                    int height = menuItems[x][y].Height;
                    if (height > this.menuItemHeights[y])
                        this.menuItemHeights[y] = height;
                    int width = menuItems[x][y].Width;
                    if (width > this.menuItemWidths[x])
                        this.menuItemWidths[x] = width;
                }
            }
        }
    }
}
