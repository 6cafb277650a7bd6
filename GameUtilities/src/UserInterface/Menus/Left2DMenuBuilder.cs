/*
 * Lays menu columns out left to right. The base class first measures rows and columns. Each
 * column's items then stack downward using the shared row heights. Each next column starts one
 * column width further right, with the first column placed after a cursor-width gap.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameUtilities.UserInterface.Menus
{
    public class Left2DMenuBuilder: MenuBuilder
    {
        private int fixedColumnWidth;

        public Left2DMenuBuilder(int fixedColumnWidth)
        {
            this.fixedColumnWidth = fixedColumnWidth;
        }

        public override List<Vector2>[] RespaceMenuItems(List<IMenuItem>[] menuItems)
        {
            base.RespaceMenuItems(menuItems);
            this.setCellPositionsLeftToRight(menuItems);
            return this.relPositions;
        }

        private void setCellPositionsLeftToRight(List<IMenuItem>[] menuItems)
        {
            float currentX = this.cursorSize.X;
            for (int x = 0; x < menuItems.Length; x++)
            {
                this.setColumn(ref currentX, x, menuItems[x]);
            }
        }

        private void setColumn(ref float currentX, int x, List<IMenuItem> column)
        {
            float height = 0.0f;
            for (int y = 0; y < column.Count; y++)
            {
                // Row heights are indexed by row, not by column, so the same row lines up across
                // all columns.
                this.relPositions[x].Add(new Vector2(currentX, height));
                height += this.menuItemHeights[y];
            }

            // A zero fixed width gives each column its own measured width; otherwise every column
            // is spaced equally, e.g. 80 puts columns at cursor width, +80 and +160.
            if (this.fixedColumnWidth == 0)
                currentX += this.menuItemWidths[x];
            else
                currentX += this.fixedColumnWidth;
        }
    }
}
