/*
 * Checks the positions Left2DMenuBuilder gives a grid of menu items, with a cursor drawn to the
 * left of each column. Cell is a bare fixed-size IMenuItem that draws nothing, and the library
 * tests reuse it in their menus.
 */
using System.Collections.Generic;
using GameUtilities.UserInterface.Menus;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace TunnelLords.Tests
{
    public class MenuLayoutTests
    {
        /// <summary>
        /// Item with a set width and height whose update and draw do nothing, so only its size
        /// matters to a layout.
        /// </summary>
        internal class Cell : IMenuItem
        {
            public Cell(int width, int height)
            {
                ScreenWidth = width;
                ScreenHeight = height;
            }

            public bool IsActive { get; set; }
            public float LayerDepth { get; set; }
            public Vector2 Position { get; set; }
            public int ScreenWidth { get; private set; }
            public int ScreenHeight { get; private set; }
            public void Update(GameTime gameTime) { }
            public void Draw(SpriteBatch batch) { }
        }

        [Fact]
        public void GridTakesRowHeightsPerRowAndAddsMarginsAndCursorWidth()
        {
            var builder = new Left2DMenuBuilder(0) { CursorSize = new Vector2(16, 16) };
            var columns = new[]
            {
                new List<IMenuItem> { new Cell(40, 12), new Cell(60, 20) },
                new List<IMenuItem> { new Cell(10, 30), new Cell(10, 5), new Cell(10, 8) },
            };

            List<Vector2>[] positions = builder.RespaceMenuItems(columns);

            // Rows: max(cursor 16, items) + margin 2 => 32, 22, then the cursor height 18.
            // Column 0 is its widest item 60 + cursor 16 + margin 2 = 78 wide, after the cursor.
            Assert.Equal(new[] { new Vector2(16, 0), new Vector2(16, 32) }, positions[0]);
            // Column 1 starts at 16 + 78 = 94; its third row is at 32 + 22 = 54, since row 1 is
            // max(16, 20, 5) + 2 = 22 high.
            Assert.Equal(new[] { new Vector2(94, 0), new Vector2(94, 32), new Vector2(94, 54) }, positions[1]);
        }
    }
}
