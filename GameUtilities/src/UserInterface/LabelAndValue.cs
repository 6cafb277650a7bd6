/*
 * Draws a label followed on the same line by a value string, each with its own font and color,
 * separated by PixelSpacing pixels. Draw first checks that both fonts are set, then places the
 * value after the measured label width. ScreenRect measures both strings with their fonts to
 * report the combined bounds, so both fonts must also be assigned before it is read.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface
{
    public class LabelAndValue
    {
        /// <summary>
        /// Setting writes the same alpha into both colors; the getter reports the label's alpha
        /// only.
        /// </summary>
        public byte Alpha
        {
            get { return labelColor.A; }
            set { labelColor.A = value;
            valueColor.A = value;}
        }
        

        public SpriteFont LabelFont
        {
            get { return labelFont; }
            set { labelFont = value; }
        }

        public SpriteFont ValueFont
        {
            get { return valueFont; }
            set { valueFont = value; }
        }

        public void SetBothFonts(SpriteFont font)
        {
            LabelFont = font;
            ValueFont = font;
        }

        public float PixelSpacing
        {
            get { return pixelSpacing; }
            set { pixelSpacing = value; }
        }

        /// <summary>
        /// A null assignment is ignored and the previous string is kept, here and in Label, so
        /// neither string becomes null.
        /// </summary>
        public string ValueString
        {
            get { return valueString; }
            set { if (value != null) valueString = value; }
        }

        public string Label
        {
            get { return label; }
            set { if (value != null) label = value; }
        }

        public Vector2 Position
        {
            get
            { return position; }
            set
            { position = value; }
        }

        /// <summary>
        /// Width is the label width plus the spacing plus the value width, and height is the taller
        /// measured string: widths of 60 and 40 with spacing 8 give 108.
        /// </summary>
        public Rectangle ScreenRect
        {
            get
            {
                float height = labelFont.MeasureString(label).Y;
                if (valueFont.MeasureString(valueString).Y > height)
                {
                    height = valueFont.MeasureString(valueString).Y;
                }

                return new Rectangle((int)position.X, (int)position.Y,
                    (int)(labelFont.MeasureString(label).X + pixelSpacing + valueFont.MeasureString(valueString).X),
                    (int)height);
            }
        }

        public Color LabelColor
        {
            get { return labelColor; }
            set { labelColor = value; }
        }

        public Color ValueColor
        {
            get { return valueColor; }
            set { valueColor = value; }
        }

        public float LayerDepth
        {
            get { return layerDepth; }
            set { layerDepth = value; }
        }

        public void Draw(SpriteBatch batch)
        {
            checkForNulls();
            findValueStartPosition();

            batch.DrawString(labelFont, label, position, labelColor, 0.0f, Vector2.Zero, 1.0f, 
                SpriteEffects.None, layerDepth);

            batch.DrawString(valueFont, valueString, valuePosition, valueColor, 0.0f, Vector2.Zero, 
                1.0f, SpriteEffects.None, layerDepth);
        }

        /// <summary>
        /// The value starts PixelSpacing past the label's measured width at the same Y: a label 60
        /// wide at X 100 with spacing 8 puts the value at X 168.
        /// </summary>
        private void findValueStartPosition()
        {
            valuePosition.X = position.X + labelFont.MeasureString(label).X + pixelSpacing;
            valuePosition.Y = position.Y;
        }

        /// <summary>
        /// Throws ArgumentNullException naming the first missing font, before anything is drawn.
        /// </summary>
        private void checkForNulls()
        {
            if (labelFont == null)
            { throw new ArgumentNullException("labelFont"); }
            if (valueFont == null)
            { throw new ArgumentNullException("valueFont"); }
        }

        private SpriteFont labelFont, valueFont;
        private float pixelSpacing;
        private Vector2 position, valuePosition;
        private Color labelColor = Color.White, valueColor = Color.White;
        private float layerDepth = 0.3f;
        private string label = "", valueString = "";
        
    }
}
