/*
 * Stacks rows vertically from Position, each row a graphic followed by text in one shared font.
 * Every change that affects layout, such as adding a row, moving the list or changing InnerMargin,
 * reassigns Position. The Position setter walks the rows and restacks them. ScreenRect reports the
 * stack's size from the row count and the widest row.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface
{
    public class ListOfGraphicsAndText
    {
        public ListOfGraphicsAndText(SpriteFont font)
        {
            this.font = font;
        }

        /// <summary>
        /// Write-only: pushes the depth to the existing rows, and AddGraphic copies it into rows
        /// added later.
        /// </summary>
        public float LayerDepth
        {
            set
            {
                layerDepth = value;
                foreach (StringWithGraphic row in graphics)
                {
                    row.LayerDepth = value;
                }
            }
        }

        /// <summary>
        /// Each row sits font.LineSpacing plus InnerMargin below the one before: with line spacing
        /// 20 and margin 5, rows start at Y, Y+25 and Y+50.
        /// </summary>
        public Vector2 Position
        {
            get
            {
                return position;
            }
            set
            {
                position = value;
                Vector2 rowPosition = position;
                for (int i = 0; i < graphics.Count; i++)
                {
                    graphics[i].Position = rowPosition;
                    rowPosition.Y += font.LineSpacing + innerMargin;
                }
            }
        }

        public Rectangle ScreenRect
        {
            get
            {
                // The rows are spaced as Position lays them out, InnerMargin apart.
                return new Rectangle((int)position.X, (int)position.Y, getScreenWidth,
                    graphics.Count * font.LineSpacing + System.Math.Max(graphics.Count - 1, 0) * innerMargin);
            }
        }

        /// <summary>
        /// Setting re-runs the Position setter so the existing rows move to the new spacing.
        /// </summary>
        public int InnerMargin
        {
            get { return innerMargin; }
            set
            {
                innerMargin = value;
                Position = position;
            }
        }

        /// <summary>
        /// The new row gets the shared font and the current depth, then Position is reapplied to
        /// place it below the others.
        /// </summary>
        public void AddGraphic(Texture2D sprite, string text)
        {
            StringWithGraphic row = new StringWithGraphic();
            row.Font = font;
            row.Graphic = sprite;
            row.PostGraphicString = text;
            row.LayerDepth = layerDepth;
            graphics.Add(row);
            Position = position;
        }

        public void Draw(SpriteBatch batch)
        {
            for (int i = 0; i < graphics.Count; i++)
            {
                graphics[i].Draw(batch);
            }
        }

        /// <summary>
        /// Width of the widest row's ScreenRect, or 0 when there are no rows.
        /// </summary>
        private int getScreenWidth
        {
            get
            {
                int width = 0;
                for (int i = 0; i < graphics.Count; i++)
                {
                    int stringWidth = graphics[i].ScreenRect.Width;
                    if (stringWidth > width)
                    {
                        width = stringWidth;
                    }
                }
                return width;
            }
        }

        private SpriteFont font;
        private Vector2 position;
        private float layerDepth;
        private List<StringWithGraphic> graphics = new List<StringWithGraphic>();
        private int innerMargin = 5;
    }
}
