/*
 * Shows menu items as one vertical column, each placed at an offset from the menu's Position that
 * is fixed when the item is added. A cursor index moves up and down with wrap-around. Accept
 * records the cursor index in selectedIndices, and the inherited UpdateInput then plays the select
 * or cancel sound for the item under the cursor. Each Draw moves every item to Position plus its
 * stored offset. It then places the selector sprite left of the cursor item, vertically centred on
 * it, with one extra selector for each highlighted index.
 */
using System.Collections.Generic;
using GameUtilities.Input;
using GameUtilities.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameUtilities.UserInterface.Menus
{
    public class Menu1DColumn : MenuBase
    {
        /// <summary>
        /// Indices accepted since the last ClearSelectedItems, in order. SelectedItemIndex and
        /// GetSelectedItem read the first entry.
        /// </summary>
        protected List<int> selectedIndices = new List<int>();
        /// <summary>
        /// Extra indices marked alongside the cursor. Each gets its own selector when drawn and
        /// joins the selection on Accept.
        /// </summary>
        protected List<int> highlightedIndices = new List<int>();
        /// <summary>
        /// Offset of each item from position, kept parallel to menuItems: entry i belongs to
        /// menuItems[i], so Add and ClearItems change both lists together.
        /// </summary>
        protected List<Vector2> menuRelativePositions = new List<Vector2>();
        /// <summary>
        /// Cursor row. SetToIndex and UpdateInput's wrap keep it within 0 to menuItems.Count - 1,
        /// and it is 0 on an empty menu.
        /// </summary>
        private int currentIndex;
        private int maxRows;
        private Vector2 currentSelectorRelativePosition;
        /// <summary>
        /// Vertical gap in pixels between items, used by Add and ScreenRectangle.
        /// </summary>
        private int rowMargins = 0;

        public Menu1DColumn(
            ContentManager content, InputLibrary inputLibrary, SoundManager soundManager)
            :
            base(content, inputLibrary, soundManager)
        {
        }

        /// <summary>
        /// Only items added after a change use the new gap, because Add fixes each offset when the
        /// item arrives.
        /// </summary>
        public int RowMargins
        {
            get
            {
                return rowMargins;
            }
            set
            {
                rowMargins = value;
            }
        }

        public bool IsSomethingSelected
        {
            get
            {
                return selectedIndices.Count > 0;
            }
        }

        /// <summary>
        /// base.LayerDepth must run first, because it also sets the selector to the menu's depth.
        /// The lines after it then put the selector 0.01 below, so 0.2 gives 0.19. At depth 0 the
        /// selector stays at 0 instead of going to -0.01.
        /// </summary>
        public override float LayerDepth
        {
            get
            {
                return base.LayerDepth;
            }
            set
            {
                base.LayerDepth = value;
                selector.LayerDepth = 0;
                if (LayerDepth != 0)
                {
                    selector.LayerDepth = value - 0.01f;
                }
            }
        }

        /// <summary>
        /// The size covers only the items, not the inner margin offset. The height adds
        /// RowMargins between items, as Add spaces them. With no items the height is 0.
        /// </summary>
        public Rectangle ScreenRectangle
        {
            get
            {
                int width = 0;
                int height = 0;
                for (int i = 0; i < menuItems.Count; i ++)
                {
                    if (menuItems[i].ScreenWidth > width)
                    {
                        width = menuItems[i].ScreenWidth;
                    }
                    height += menuItems[i].ScreenHeight + rowMargins;
                }
                // Removes the margin counted after the last item. Example: three items 20 high
                // with RowMargins 5 give 75 - 5 = 70.
                if (menuItems.Count > 0)
                {
                    height -= rowMargins;
                }
                return new Rectangle((int)position.X, (int)position.Y, width, height);
            }
        }

        /// <summary>
        /// The item stays in the list and the cursor can still land on it, but Accept on it plays
        /// the cancel sound and does not select it. An index outside the list throws from the List
        /// indexer.
        /// </summary>
        public void DeActivateMenuItem(int index)
        {
            menuItems[index].IsActive = false;
        }

        public void ActivateMenuItem(int index)
        {
            menuItems[index].IsActive = true;
        }

        /// <summary>
        /// Sets 0 even on an empty menu, which HighlightedItemIndex still reports as -1.
        /// </summary>
        public void SetToFirstIndex()
        {
            currentIndex = 0;
        }

        /// <summary>
        /// Clamps rather than rejects: with four items, -3 gives 0 and 10 gives 3. On an empty menu
        /// the cursor is left unchanged.
        /// </summary>
        public void SetToIndex(int index)
        {
            if (menuItems.Count == 0)
            {
                return;
            }
            if (index < 0)
            {
                currentIndex = 0;
                return;
            }
            if (index >= menuItems.Count)
            {
                currentIndex = menuItems.Count - 1;
                return;
            }
            currentIndex = index;
        }

        /// <summary>
        /// Clears extra highlights and returns the cursor to the top; the selection is kept.
        /// </summary>
        public override void ResetHighlightedItems()
        {
            highlightedIndices.Clear();
            currentIndex = 0;
            base.ResetHighlightedItems();
        }

        /// <summary>
        /// The first item sits at InnerMargins. Each later item is placed below the previous one by
        /// the previous item's height plus rowMargins.
        /// </summary>
        public void Add(IMenuItem menuItem)
        {
            // AddMenuItem runs first so Count already includes the new item, which sits at Count -
            // 1 with the item above it at Count - 2. Example: InnerMargins (15, 10), a first item
            // 20 high and RowMargins 5 put the second item at (15, 35).
            AddMenuItem(menuItem);
            if (menuItems.Count < 2)
            {
                menuRelativePositions.Add(InnerMargins);
            }
            else
            {
                Vector2 lastItemPosition =
                    menuRelativePositions[menuRelativePositions.Count - 1];
                lastItemPosition.Y += menuItems[menuItems.Count - 2].ScreenHeight + rowMargins;
                menuRelativePositions.Add(lastItemPosition);
            }
        }

        public int MaxRows
        {
            get
            {
                return maxRows;
            }
            set
            {
                if (value < 0)
                {
                    value = 0;
                }
                maxRows = value;
            }
        }

        /// <summary>
        /// Clears offsets and selection along with the items, so menuRelativePositions stays
        /// parallel to menuItems and no index into the old items remains.
        /// </summary>
        public override void ClearItems()
        {
            currentIndex = 0;
            base.ClearItems();
            ClearSelectedItems();
            menuRelativePositions.Clear();
        }

        public override void ClearSelectedItems()
        {
            selectedIndices.Clear();
            highlightedIndices.Clear();
            base.ClearSelectedItems();
        }

        /// <summary>
        /// Returns -1 for an empty menu, otherwise the cursor row, even if that item is inactive.
        /// </summary>
        public int HighlightedItemIndex
        {
            get
            {
                if (menuItems.Count == 0)
                {
                    return -1;
                }
                return currentIndex;
            }
        }

        /// <summary>
        /// Returns the first accepted index, not the latest; -1 when nothing is selected or the
        /// menu is empty.
        /// </summary>
        public int SelectedItemIndex
        {
            get
            {
                if (menuItems.Count == 0 || selectedIndices.Count == 0)
                {
                    return -1;
                }
                return selectedIndices[0];
            }
        }

        /// <summary>
        /// MenuBase.UpdateInput reads this to pick the select or cancel sound, so the sound follows
        /// the cursor, not the selection.
        /// </summary>
        public override IMenuItem GetHighlightedItem
        {
            get
            {
                if(menuItems.Count == 0)
                {
                    return null;
                }
                return menuItems[currentIndex];
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// Items are repositioned on every draw, so a new Position takes effect at the next Draw
        /// without rebuilding offsets. The selector is drawn after the items.
        /// </summary>
        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);
            for (int i = 0; i < menuItems.Count; i++)
            {
                menuItems[i].Position = position + menuRelativePositions[i];
                menuItems[i].Draw(batch);
            }
            drawSelector(batch);
        }

        /// <summary>
        /// Up and Down wrap around the ends and do not skip inactive items; on an empty menu the
        /// cursor stays at 0. Accept is handled here before base.UpdateInput, which then plays the
        /// select or cancel sound.
        /// </summary>
        public override void UpdateInput()
        {
            if (inputLibrary.CheckForCommandPressed(InputCommands.MoveUp))
            {
                currentIndex --;
                if (currentIndex < 0)
                {
                    currentIndex = System.Math.Max(menuItems.Count - 1, 0);
                }
            }
            if (inputLibrary.CheckForCommandPressed(InputCommands.MoveDown))
            {
                currentIndex ++;
                if (currentIndex >= menuItems.Count)
                {
                    currentIndex = 0;
                }
            }
            if (inputLibrary.CheckForCommandPressed(InputCommands.Accept))
            {
                addSelection();
            }
            base.UpdateInput();
        }

        /// <summary>
        /// An inactive item plays the cancel sound and is not selected. The same index can be added
        /// more than once. base.UpdateInput plays the select sound for an active item.
        /// </summary>
        private void addSelection()
        {
            if (menuItems.Count == 0)
            {
                return;
            }
            if (!menuItems[currentIndex].IsActive)
            {
                PlayCancelSound();
                return;
            }
            // Highlighted indices are merged after the cursor index, skipping any already
            // selected.
            selectedIndices.Add(currentIndex);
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
        /// Returns the item at the first accepted index, or null when nothing is selected.
        /// </summary>
        public IMenuItem GetSelectedItem()
        {
            if(selectedIndices.Count > 0)
            {
                return menuItems[selectedIndices[0]];
            }
            return null;
        }

        /// <summary>
        /// Offsets are relative to an item's top-left. x = -3 - selector width puts the selector
        /// left of the item with a 3-pixel gap, and y centres it on the item's height. Example: a
        /// 16x10 selector and an item 20 high give (-19, 5).
        /// </summary>
        private void setSelectorPositions()
        {
            if (menuItems.Count == 0)
            {
                return;
            }
            // Keeps a cursor past the end from indexing out of range by returning it to the top.
            if (currentIndex >= menuItems.Count)
            {
                currentIndex = 0;
            }
            currentSelectorRelativePosition =
                new Vector2(-3 - selector.ScreenRect.Width,
                (menuItems[currentIndex].ScreenHeight / 2) -
                (selector.ScreenRect.Height / 2));
            // Rebuilt on every call so entry i matches highlightedIndices[i], which
            // drawNonHighlightedSelectors relies on.
            notHighlightedSelectorRelativePositions.Clear();
            if (highlightedIndices != null && highlightedIndices.Count > 0)
            {
                for (int i = 0; i < highlightedIndices.Count; i ++)
                {
                    notHighlightedSelectorRelativePositions.Add(
                        new Vector2(-3 - selector.ScreenRect.Width,
                            (menuItems[highlightedIndices[i]].ScreenHeight / 2) -
                        (selector.ScreenRect.Height / 2)));
                }
            }
        }

        /// <summary>
        /// Recomputes offsets on each draw so they follow the current selector size and item
        /// heights.
        /// </summary>
        private void drawSelector(SpriteBatch batch)
        {
            if (menuRelativePositions.Count == 0)
            {
                return;
            }
            // An inactive menu hides its selector unless IsSelectorDrawnWhenInactive is set.
            if (!IsActive && !IsSelectorDrawnWhenInactive)
            {
                return;
            }
            setSelectorPositions();
            selector.Position = position + menuRelativePositions[currentIndex]
                + currentSelectorRelativePosition;
            selector.Draw(batch);
            drawNonHighlightedSelectors(batch);
        }

        /// <summary>
        /// Draws only while the menu is active, even when IsSelectorDrawnWhenInactive let the main
        /// selector show. The same selector sprite is moved and drawn once per highlighted index.
        /// </summary>
        private void drawNonHighlightedSelectors(SpriteBatch batch)
        {
            if (IsActive && notHighlightedSelectorRelativePositions.Count > 0
                && highlightedIndices.Count > 0)
            {
                for (int i = 0; i < notHighlightedSelectorRelativePositions.Count;
                    i ++)
                {
                    selector.Position = position + menuRelativePositions[highlightedIndices[i]]
                        + notHighlightedSelectorRelativePositions[i];
                    selector.Draw(batch);
                }
            }
        }
    }
}
