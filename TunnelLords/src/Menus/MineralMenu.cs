using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using GameUtilities.Input;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using GameUtilities.UserInterface.ScreenTransitions;
using GameUtilities.Sound;

namespace TunnelLords.Menus
{
    /// <summary>
    /// Selects a mineral to sell.
    /// </summary>
    class MineralMenu : Menu2DLeftSelector
    {
        /// <summary>
        /// Add places items in the first five rows of a column before moving to the next column.
        /// </summary>
        const int maxRows = 5;
        readonly Left2DMenuBuilder menuBuilder;

        #region Initialization Methods

        public MineralMenu(
            ContentManager content,
            InputLibrary inputLibrary,
            SoundManager soundManager) :
            base(content, inputLibrary, soundManager, 2)
        {
            // We'll hardcode some values to get a menu that looks good.
            // These values aren't general enough to apply to other menus. We
            // could create new menu classes, but this is fine for this example.
            menuBuilder = new Left2DMenuBuilder(398);
            // The cursor is sized to the selector sprite so the highlight covers exactly one
            // selector-sized cell.
            menuBuilder.CursorSize = new Vector2(
                selector.ScreenRect.Width, selector.ScreenRect.Height);
        }

        #endregion

        #region Accessor Properties and Methods

        public override Vector2 Position
        {
            get { return base.Position; }
            set
            {
                // Positions are recomputed after every move, so items stay laid out relative to
                // the new menu origin.
                base.Position = value;
                RespaceMenuItems();
            }
        }

        public override float LayerDepth
        {
            get { return base.LayerDepth; }
            set
            {
                base.LayerDepth = value;
            }
        }

        public void SetActiveScreenPosition(Vector2 position)
        {
            // Only a move transition has an active position; other transition types are left
            // alone.
            MoveTransition moveTrans = transition as MoveTransition;
            if (moveTrans != null)
            {
                moveTrans.ActivePosition = position;
            }

            Position = position;
        }

        /// <summary>
        /// The 2D indices for the currently highlighted item. Because it's a
        /// single column menu, we could just use a 1D Vector2, but we'll use a
        /// Point for consistency.
        /// </summary>
        public Point CurrentHighlightedPoint
        {
            get
            {
                if (highlightedIndices.Count == 0) return Point.Zero;
                return highlightedIndices[0];
            }
        }

        /// <summary>
        /// Sets the highlighted index. Used primarily for setting the menu to
        /// its state immediately prior to showing it, such as after a Back
        /// operation.
        /// </summary>
        /// <param name="highlightedIndex">The new highlighted index.</param>
        public void SetHighlightedIndex(Point highlightedIndex)
        {
            // A Y past the end of its column steps back one row, and from an empty column it steps
            // back to the last row of the previous column. If no earlier item exists, the current
            // point is left unchanged.
            if (highlightedIndex.Y >= menu2DItems[highlightedIndex.X].Count)
            {
                highlightedIndex.Y--;

                if (highlightedIndex.Y < 0)
                {
                    highlightedIndex.X--;

                    if (highlightedIndex.X < 0)
                    {
                        return;
                    }

                    highlightedIndex.Y = menu2DItems[highlightedIndex.X].Count - 1;

                    if (highlightedIndex.Y < 0)
                    {
                        return;
                    }
                }
            }

            // currentPoint is only set when it names an existing item, or when Y is still in
            // range.
            currentPoint = highlightedIndex;
        }

        /// <summary>
        /// Returns the action name for the currently selected menu item.
        /// </summary>
        /// <returns>The action name.</returns>
        public string GetActionName()
        {
            TextWithIntMenuItem item = GetSelectedItem()
                as TextWithIntMenuItem;
            // Items that are not TextWithIntMenuItem, or no selection, give null rather than
            // throwing.
            if (item == null) return null;

            return item.Name;
        }

        #endregion

        #region Public Methods

        public void RespaceMenuItems()
        {
            menu2DPositions = menuBuilder.RespaceMenuItems(menu2DItems);
        }

        /// <summary>
        /// Hides the base class implementation.
        /// </summary>
        public new void Add(IMenuItem menuItem)
        {
            // New items are always made active, whatever state they arrived in.
            menuItem.IsActive = true;
            AddMenuItem(menuItem);

            // Find the first column with an empty space, and add it there.
            for (int column = 0; column < menu2DItems.Length; column++)
            {
                for (int row = 0; row < maxRows; row++)
                {
                    // Reaching the column's count means the next slot is free, so the item is
                    // appended. A null inside the column is a gap that is reused first. When every
                    // column holds maxRows items, the item is registered but gets no grid slot.
                    if (row == menu2DItems[column].Count)
                    {
                        menu2DItems[column].Add(menuItem);
                        return;
                    }
                    else if (menu2DItems[column][row] == null)
                    {
                        menu2DItems[column][row] = menuItem;
                        return;
                    }
                }
            }
        }

        #endregion
    }
}
