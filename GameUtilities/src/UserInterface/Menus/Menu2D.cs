/*
 * Holds menu items in a grid with a fixed number of columns; each column is a list of items with a
 * parallel list of offsets from the menu's Position. The cursor currentPoint names a cell as
 * (column, row). Arrow commands move it with wrap-around, skipping inactive cells, and Update
 * moves it off a cell that has become inactive. Highlighted cells are rebuilt from the cursor
 * after each input unless more than one is highlighted, which freezes the cursor. Accept copies
 * highlighted cells into the selection without duplicates, and Draw places selectors on
 * highlighted cells using offsets a subclass fills in, then draws the items.
 */
using GameUtilities.Input;
using GameUtilities.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace GameUtilities.UserInterface.Menus
{
    public abstract class Menu2D : MenuBase
    {
        /// <summary>
        /// One list per column, column index first. Columns may differ in length, so a row index is
        /// valid only up to that column's Count.
        /// </summary>
        protected List < IMenuItem > [] menu2DItems;
        /// <summary>
        /// Offset of each item from position, indexed like menu2DItems.
        /// </summary>
        protected List < Vector2 > [] menu2DPositions;
        /// <summary>
        /// X is the column and Y the row within it; both start at 0.
        /// </summary>
        protected Point currentPoint;
        /// <summary>
        /// Cells accepted so far, in order and without duplicates.
        /// </summary>
        protected List < Point > selectedIndices = new List < Point >();
        /// <summary>
        /// Cells shown with a selector and added to the selection on Accept. With at most one
        /// entry, it tracks the cursor.
        /// </summary>
        protected List < Point > highlightedIndices = new List < Point >();

        /// <summary>
        /// maxColumns fixes the column count for the life of the menu. Every column starts as an
        /// empty list, so none is null.
        /// </summary>
        public Menu2D(ContentManager content, InputLibrary inputLibrary,
            SoundManager soundManager, int maxColumns):
            base(content, inputLibrary, soundManager)
        {
            menu2DItems = new List < IMenuItem >[maxColumns];
            menu2DPositions = new List < Vector2 >[maxColumns];
            for (int i = 0; i < maxColumns; i ++)
            {
                menu2DItems[i] = new List < IMenuItem > ();
                menu2DPositions[i] = new List < Vector2 > ();
            }
        }

        public override void ResetHighlightedItems()
        {
            currentPoint.X = 0;
            currentPoint.Y = 0;
            highlightedIndices.Clear();
            base.ResetHighlightedItems();
        }

        /// <summary>
        /// Also resets the cursor to (0, 0) and drops highlights through ResetHighlightedItems.
        /// </summary>
        public override void ClearSelectedItems()
        {
            base.ClearSelectedItems();
            selectedIndices.Clear();
            ResetHighlightedItems();
        }

        /// <summary>
        /// Empties every column's items but keeps the columns, so the grid width stays maxColumns.
        /// </summary>
        public override void ClearItems()
        {
            ClearSelectedItems();
            ResetHighlightedItems();
            for (int i = 0; i < menu2DItems.Length; i ++)
            {
                menu2DItems[i].Clear();
            }
            base.ClearItems();
        }

        /// <summary>
        /// Runs after base.Update, so an item that the update left inactive is stepped off in the
        /// same frame. Nothing moves when the cursor is outside the grid, or when neither its
        /// column nor its row has an active item.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (checkSelectionValid() && !menu2DItems[currentPoint.X][currentPoint.Y].IsActive)
            {
                moveToNextActive();
            }
        }

        /// <summary>
        /// base.UpdateInput plays the sound for the cell highlighted before this call. Accept in
        /// updateInput also acts on those earlier highlights, because the highlight is rebuilt from
        /// currentPoint only afterwards. Nothing moves while IsTransitioning.
        /// </summary>
        public override void UpdateInput()
        {
            base.UpdateInput();
            if (!IsTransitioning)
            {
                updateInput();
                if (!isMultipleHighlighted)
                {
                    highlightedIndices.Clear();
                    highlightCurrentPosition();
                }
            }
        }

        /// <summary>
        /// Draws neither selectors nor items unless the cursor column has a position for the cursor
        /// row. IsHidden hides the items but not the selectors.
        /// </summary>
        public override void Draw(SpriteBatch batch)
        {
            if (menu2DPositions[currentPoint.X] != null
                && menu2DPositions[currentPoint.X].Count > currentPoint.Y)
            {
                drawSelector(batch);
                if (!IsHidden)
                {
                    drawMenuItems(batch);
                }
            }
        }

        /// <summary>
        /// True when currentPoint names an existing cell; it does not look at IsActive.
        /// </summary>
        protected bool checkSelectionValid()
        {
            if (menu2DItems.Length > currentPoint.X
                && menu2DItems[currentPoint.X].Count > currentPoint.Y)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pairs the i-th offset with the i-th highlighted cell, so the offsets must be built in
        /// highlightedIndices order, as Menu2DLeftSelector does. Draws only while the menu is
        /// active.
        /// </summary>
        private void drawSelector(SpriteBatch batch)
        {
            if (IsActive && notHighlightedSelectorRelativePositions.Count > 0
                && highlightedIndices.Count > 0)
            {
                for (int i = 0; i < notHighlightedSelectorRelativePositions.Count;
                    i ++)
                {
                    Point index = highlightedIndices[i];
                    selector.Position = position
                        + menu2DPositions[index.X][index.Y]
                        + notHighlightedSelectorRelativePositions[i];
                    selector.Draw(batch);
                }
            }
        }

        private void drawMenuItems(SpriteBatch batch)
        {
            for (int i = 0; i < menu2DItems.Length; i ++)
            {
                for (int j = 0; j < menu2DItems[i].Count; j ++)
                {
                    menu2DItems[i][j].Position
                        = position + menu2DPositions[i][j];
                    menu2DItems[i][j].Draw(batch);
                }
            }
        }

        /// <summary>
        /// True with two or more highlighted cells, such as after HighlightAll. Arrow movement then
        /// stops and UpdateInput stops rebuilding the highlight.
        /// </summary>
        private bool isMultipleHighlighted
        {
            get
            {
                if (highlightedIndices.Count > 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Accept is checked even while movement is frozen, so every highlighted cell can be
        /// selected in one press.
        /// </summary>
        private void updateInput()
        {
            if (!isMultipleHighlighted)
            {
                updateChangingHighlight();
            }
            if (inputLibrary.CheckForCommandPressed(InputCommands.Accept))
            {
                addSelection();
            }
        }

        /// <summary>
        /// All four directions are checked on each call, in the order left, right, up, down, so two
        /// pressed together both apply.
        /// </summary>
        private void updateChangingHighlight()
        {
            if (inputLibrary.CheckForCommandPressed(InputCommands.MoveLeft))
            {
                moveLeft();
            }
            if (inputLibrary.CheckForCommandPressed(InputCommands.MoveRight))
            {
                moveRight();
            }
            if (inputLibrary.CheckForCommandPressed(InputCommands.MoveUp))
            {
                moveUp();
            }
            if (inputLibrary.CheckForCommandPressed(InputCommands.MoveDown))
            {
                moveDown();
            }
        }

        /// <summary>
        /// Keeps highlightedIndices free of duplicates, and of cells outside the grid, such as the
        /// cursor cell of an empty grid.
        /// </summary>
        private void highlightCurrentPosition()
        {
            if (highlightedIndices.Contains(currentPoint) || !checkSelectionValid())
            {
                return;
            }
            highlightedIndices.Add(currentPoint);
        }

        /// <summary>
        /// Adds cells column by column, top to bottom, without clearing first. With more than one
        /// item this freezes the cursor until ResetHighlightedItems or ClearSelectedItems empties
        /// the list.
        /// </summary>
        public void HighlightAll()
        {
            for (int i = 0; i < menu2DItems.Length; i ++)
            {
                for (int j = 0; j < menu2DItems[i].Count; j ++)
                {
                    highlightedIndices.Add(new Point(i, j));
                }
            }
        }

        /// <summary>
        /// Prefers another row in the same column, then another column in the same row. With
        /// neither, the cursor stays on the inactive cell.
        /// </summary>
        private void moveToNextActive()
        {
            if (checkIfActiveItemsInColumn())
            {
                moveDown();
                return;
            }
            if (checkIfActiveItemsInRow())
            {
                moveRight();
                return;
            }
        }

        /// <summary>
        /// Wraps from the last row to row 0 and recurses past inactive cells; the check above
        /// guarantees an active cell in this column, so the recursion ends. Example: with three
        /// rows and row 1 inactive, moving down from row 0 lands on row 2.
        /// </summary>
        private void moveDown()
        {
            if (!checkIfActiveItemsInColumn())
            {
                return;
            }
            if (currentPoint.Y < menu2DItems[currentPoint.X].Count - 1)
            {
                currentPoint.Y ++;
            }
            else
            {
                currentPoint.Y = 0;
            }
            if (!menu2DItems[currentPoint.X][currentPoint.Y].IsActive)
            {
                moveDown();
            }
        }

        /// <summary>
        /// Mirror of moveDown: wraps from row 0 to the last row and recurses past inactive cells.
        /// </summary>
        private void moveUp()
        {
            if (!checkIfActiveItemsInColumn())
            {
                return;
            }
            if (currentPoint.Y == 0)
            {
                if (menu2DItems[currentPoint.X].Count > 0)
                {
                    currentPoint.Y = menu2DItems[currentPoint.X].Count - 1;
                }
            }
            else
            {
                currentPoint.Y --;
            }
            if (!menu2DItems[currentPoint.X][currentPoint.Y].IsActive)
            {
                moveUp();
            }
        }

        /// <summary>
        /// Steps to the next column, wrapping from the last one to column 0. A column too short for
        /// the current row counts as inactive, so the search goes on to the right, as moveLeft's
        /// does to the left.
        /// </summary>
        private void moveRight()
        {
            if (!checkIfActiveItemsInRow())
            {
                return;
            }
            if (currentPoint.X < menu2DItems.Length - 1)
            {
                currentPoint.X ++;
            }
            else
            {
                currentPoint.X = 0;
            }
            if (!checkIfPointIsActive())
            {
                moveRight();
            }
        }

        private void moveLeft()
        {
            if (!checkIfActiveItemsInRow())
            {
                return;
            }
            if (currentPoint.X == 0)
            {
                currentPoint.X = menu2DItems.Length - 1;
            }
            else
            {
                currentPoint.X --;
            }
            if (!checkIfPointIsActive())
            {
                moveLeft();
            }
        }

        /// <summary>
        /// False for a cell outside the grid, a null entry or an inactive item.
        /// </summary>
        private bool checkIfPointIsActive()
        {
            if (menu2DItems.Length <= currentPoint.X)
            {
                return false;
            }
            if (menu2DItems[currentPoint.X].Count <= currentPoint.Y)
            {
                return false;
            }
            IMenuItem menu2DItem
                = menu2DItems[currentPoint.X][currentPoint.Y];
            if (menu2DItem != null && menu2DItem.IsActive)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks only at the cursor column. An empty column returns false, which makes moveUp and
        /// moveDown do nothing.
        /// </summary>
        private bool checkIfActiveItemsInColumn()
        {
            foreach (IMenuItem item in menu2DItems[currentPoint.X])
            {
                if (item.IsActive)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True if any column long enough to have the cursor row holds an active item there. This
        /// lets moveLeft and moveRight recurse without looping forever.
        /// </summary>
        private bool checkIfActiveItemsInRow()
        {
            for (int i = 0; i < menu2DItems.Length; i++)
            {
                if (menu2DItems[i].Count > currentPoint.Y
                    && menu2DItems[i][currentPoint.Y].IsActive)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only highlighted cells are added, not currentPoint itself, and only those not already
        /// selected.
        /// </summary>
        private void addSelection()
        {
            if (highlightedIndices.Count == 0)
            {
                return;
            }
            for (int i = 0; i < highlightedIndices.Count;
                i ++)
            {
                if (!selectedIndices.Contains(highlightedIndices[i]))
                {
                    selectedIndices.Add(highlightedIndices[i]);
                }
            }
        }

        /// <summary>
        /// Reads the first highlighted cell, not currentPoint. Returns null when nothing is
        /// highlighted or that cell no longer exists.
        /// </summary>
        public override IMenuItem GetHighlightedItem
        {
            get
            {
                if (highlightedIndices.Count == 0 || menu2DItems.Length == 0)
                {
                    return null;
                }
                Point highlightedIndex = highlightedIndices[0];
                if (menu2DItems[highlightedIndex.X].Count <= highlightedIndex.Y)
                {
                    return null;
                }
                return menu2DItems[highlightedIndex.X][highlightedIndex.Y];
            }
        }

        /// <summary>
        /// Returns null rather than an empty array when nothing is highlighted.
        /// </summary>
        protected IMenuItem[] getHighLightedItems()
        {
            if (highlightedIndices.Count == 0)
            {
                return null;
            }
            IMenuItem[] currentItems = new IMenuItem[highlightedIndices.Count];
            for (int i = 0; i < highlightedIndices.Count; i ++)
            {
                Point index = highlightedIndices[i];
                currentItems[i] = menu2DItems[index.X][index.Y];
            }
            return currentItems;
        }

        /// <summary>
        /// Returns the first accepted cell's item, or null.
        /// </summary>
        public IMenuItem GetSelectedItem()
        {
            if (selectedIndices.Count > 0)
            {
                Point index = selectedIndices[0];
                return menu2DItems[index.X][index.Y];
            }
            return null;
        }

        /// <summary>
        /// Returns all selected items in the order they were accepted, or null rather than an empty
        /// array when there are none.
        /// </summary>
        public IMenuItem[] GetSelectedItems()
        {
            if (selectedIndices.Count > 0)
            {
                IMenuItem[] items = new IMenuItem[selectedIndices.Count];
                for (int i = 0; i < selectedIndices.Count; i ++)
                {
                    Point index = selectedIndices[i];
                    items[i] = menu2DItems[index.X][index.Y];
                }
                return items;
            }
            return null;
        }
    }
}
