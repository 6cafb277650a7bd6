/*
 * Extends the grid menu by computing one selector offset per highlighted cell before each update
 * outside a transition. Each offset places the selector to the left of that cell's item, and
 * Menu2D's drawSelector pairs the offsets with highlightedIndices by position.
 */
using GameUtilities.Sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace GameUtilities.UserInterface.Menus
{
    public abstract class Menu2DLeftSelector : Menu2D
    {
        public Menu2DLeftSelector(ContentManager content,
            GameUtilities.Input.InputLibrary inputLibrary,
            GameUtilities.Sound.SoundManager soundmanager,
            int maxColumns)
            :
            base(content, inputLibrary, soundmanager, maxColumns)
        {
        }

        public override void Update(GameTime gameTime)
        {
            if (!IsTransitioning)
            {
                // Skipped during transitions, so the offsets from the last update before the
                // transition stay in use.
                setSelectorPositionsForHighlightedItems();
            }
            base.Update(gameTime);
        }

        private void setSelectorPositionsForHighlightedItems()
        {
            notHighlightedSelectorRelativePositions.Clear();
            if (highlightedIndices != null && highlightedIndices.Count > 0)
            {
                for (int i = 0; i < highlightedIndices.Count; i ++)
                {
                    setSelectorPosition(highlightedIndices[i]);
                }
            }
        }

        /// <summary>
        /// x = -3 - selector width leaves a 3-pixel gap left of the item, and y centres the
        /// selector on the item's height. Example: a 20-high item and a 10-high selector give 5.
        /// </summary>
        private void setSelectorPosition(Point point)
        {
            if (checkSelectionValid())
            {
                int selectorY = menu2DItems[point.X][point.Y].ScreenHeight / 2
                    - selector.ScreenRect.Height / 2;
                notHighlightedSelectorRelativePositions.Add(
                    new Vector2(-3 - selector.ScreenRect.Width, selectorY));
            }
        }
    }
}
