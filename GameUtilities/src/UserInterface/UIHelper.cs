using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Globalization;


namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Useful methods to use for creating user interface components and string formatting.
    /// </summary>
    public static class UIHelper
    {

        private const string commasNoDecimalFormat = "{0:N0}";

        /// <summary>
        /// The 1280x720 design area that the user interface is laid out and centred in; the
        /// scale matrix maps it to the window, so it is not the device viewport.
        /// </summary>
        public const int DesignScreenWidth = 1280;
        public const int DesignScreenHeight = 720;
        /// <summary>
        /// Static and shared; CreateGradient needs SetGraphicsDevice called first.
        /// </summary>
        private static GraphicsDevice graphicsDevice;

        public static string ReplaceNoBreakSpaces(string inputString)
        {
            //XbOX 360 compatible replace '\u00A0' with ' '
            return inputString.Replace('\u00A0', ' ');
        }

        /// <summary>
        /// Formats by adding commas
        /// </summary>
        /// <param name="intToFormat"></param>
        /// <returns></returns>
        public static string FormatInt(int intToFormat)
        {
            // N0 groups digits in the current culture; some cultures group with a no-break space,
            // which is swapped for a plain space, e.g. 1234567 gives "1,234,567" in en-US.
            return ReplaceNoBreakSpaces(string.Format(commasNoDecimalFormat, intToFormat));
        }

        /// <summary>
        /// Formats by adding commas
        /// </summary>
        /// <param name="longToFormat"></param>
        /// <returns></returns>
        public static string FormatLong(long longToFormat)
        {
            return ReplaceNoBreakSpaces(string.Format(commasNoDecimalFormat, longToFormat));
        }

        /// <summary>
        /// Formats by adding decimals and replacing any NoBraek space characters
        /// that the standard toString often produces.
        /// </summary>
        /// <param name="floatToFormat"></param>
        /// <returns></returns>
        public static string FormatFloat(float floatToFormat)
        {
            return ReplaceNoBreakSpaces(floatToFormat.ToString(CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Formats by adding commas only and no decimals
        /// </summary>
        /// <param name="floatToFormat"></param>
        /// <returns></returns>
        public static string FormatFloatNoDecimal(float floatToFormat)
        {
            // N0 rounds rather than truncates, so 2.5 and 3.5 follow the framework's rounding of
            // the value.
            return ReplaceNoBreakSpaces(string.Format(commasNoDecimalFormat, floatToFormat));
        }

        public static void SetGraphicsDevice(GraphicsDevice graphics)
        {
            if (graphics == null)
                throw new System.ArgumentNullException("graphicsDevice");

            graphicsDevice = graphics;
        }

        public static float FindVertPlacement(Rectangle anchorRect, Rectangle objectRect)
        {
            // Centres vertically on the anchor; integer division drops half pixels, so a 100 high
            // anchor and 25 high object give Y+37.
            return anchorRect.Y + ((anchorRect.Height - objectRect.Height) / 2);

        }

        /// <summary>
        /// Resizes the Rectangle 'offsetAmount' in both size and position, where the position is offset
        /// only half as much.  This keeps a Rectangle's center position constant.
        /// </summary>
        /// <param name="rectangle">The Rectangle to resize.</param>
        /// <param name="offsetAmount"></param>
        /// <returns></returns>
        public static Rectangle ResizeAndCenterRect(Rectangle rectangle, int offsetAmount)
        {
            // The rectangle grows by offsetAmount on every side; a negative value shrinks it the
            // same way.
            rectangle.X -= offsetAmount;
            rectangle.Y -= offsetAmount;
            rectangle.Width += offsetAmount * 2;
            rectangle.Height += offsetAmount * 2;

            return rectangle;
        }

        /// <summary>
        /// Positions the Vector to the specified location Rectangle.  Useful for positioning menu screen items
        /// or text effects.  The values are truncated to avoid artifacting when rendering.
        /// </summary>
        /// <param name="areaToCenterInside">The 2D plane that the Vector will be placed inside.</param>
        /// <param name="sizeRectangle">Used to find the midpoint.</param>
        /// <returns>A new Vector2 representing where the item should be placed on the screen using the screen
        /// as the coordinate system in the placements for both objects.</returns>
        public static Vector2 CenterObject(Rectangle areaToCenterInside, Rectangle sizeRectangle)
        {
            Vector2 centeredVector = new Vector2();
            
            // Integer halves are taken before subtracting, so odd sizes shift left by up to one
            // pixel.
            centeredVector.X = areaToCenterInside.X + (areaToCenterInside.Width / 2) - (sizeRectangle.Width / 2);
            centeredVector.Y = areaToCenterInside.Y + (areaToCenterInside.Height / 2) - (sizeRectangle.Height / 2);

            return forceVectorToIntegerValues(centeredVector);

        }

        /// <summary>
        /// Positions one Vector to the center of the provided location Rectangle.  Useful for positioning menu screen items
        /// or text effects.  The values are truncated to avoid artifacting when rendering.
        /// </summary>
        /// <param name="areaToCenterInside">The 2D plane that the Vector will be placed inside.</param>
        /// <param name="sizeVector">Used to find the midpoint.</param>
        /// <returns>A new Vector2 representing where the item should be placed on the screen using the screen
        /// as the coordinate system in the placements for both objects.</returns>
        public static Vector2 CenterObject(Rectangle areaToCenterInside, Vector2 sizeVector)
        {
            //Avoiding sub-pixel rendering (Bilinear anti-aliasing of the image) by 
            //rounding position to an integer.  By Truncating instead of rounding we avoid
            //the artifacting when using Texture2D.
            Vector2 centeredVector = new Vector2();

            // Here the size halves are float, so the result is truncated at the end instead.
            centeredVector.X = areaToCenterInside.X + (areaToCenterInside.Width / 2) - (sizeVector.X / 2);
            centeredVector.Y = areaToCenterInside.Y + (areaToCenterInside.Height / 2) - (sizeVector.Y / 2);

            return forceVectorToIntegerValues(centeredVector);
        }

        /// <summary>
        /// Does the same thing as CenterObject except it places all of the Rectangles in a single row.
        /// The row is formed by dividing the width of the 'areaToCenterInside' Rectangle by the number
        /// of 'sizeRectangles'.  The number of returned Vectors are the same as the number of
        /// Rectangles passed in.
        /// </summary>
        /// <param name="areaToCenterInside">The area the objects will be resized into.</param>
        /// <param name="sizeRectangles">The sizes of the objects that will be resized.</param>
        /// <returns>The Vector2 array of resized objects</returns>
        public static Vector2[] CenterObjectsInRow(Rectangle areaToCenterInside, params Rectangle[] sizeRectangles)
        {
            //find the number of rows that we're placing
            Vector2[] centeredVectors = new Vector2[sizeRectangles.Length];
            // An empty params array gives zero columns and the division in
            // splitRowIntoEqualColumns throws DivideByZeroException.
            Rectangle[] areasToCenterIn = splitRowIntoEqualColumns(areaToCenterInside, centeredVectors.Length);

            for (int i = 0; i < areasToCenterIn.Length; i++)
            {
                centeredVectors[i] = forceVectorToIntegerValues(CenterObject(areasToCenterIn[i], sizeRectangles[i]));
            }

            return centeredVectors;
        }

        /// <summary>
        /// Creates a gradient using the two provided colors.
        /// </summary>
        /// <param name="width">The pixel width of the new Texture2D.</param>
        /// <param name="height">The pixel height of the new Texture2D.</param>
        /// <param name="startColor">The starting color of the gradient.</param>
        /// <param name="endColor">The ending color of the gradient.</param>
        /// <returns>The new Texture2D containing the gradient.</returns>
        ///<remarks>
        ///<para>If the textures don't have any alphas used, it will produce a base-70 gradient, 
        ///which means 6 colors-samples per component.  The number defaults to sixty-four,
        ///so thin rectangles (only a couple pixels tall will be skewed).  To correct for this, assign the
        ///average color of the texture to both end-points.</para> 
        ///<para>Example: If the texture is flesh-tone bar  color code 253, 200, 151 with thin 1px
        ///black outline, then assign one end-point 253, 200, 151, 255 and assign the other 
        ///end-point 253, 200, 151, 0.  This will produce a artifact-free single gradient.</para>
        ///</remarks>
        public static Texture2D CreateGradient(int width, int height, Color startColor, Color endColor)
        {
            // The texture is created on the stored device and is owned by the caller to dispose.
            Texture2D gradientTexture = new Texture2D(graphicsDevice, width, height);

            //Create a Color array containing the color data
            Color[] colors = new Color[height * width];

            float colorDistanceR;
            float colorDistanceG;
            float colorDistanceB;
            float colorDistanceA;
            float currentPercentage;

            //Set the colors diffence
            //This math could have been done on each pixel instead, but that would be
            //slower.  Since we know the values here won't change within the loop,
            //it's better to calculate and store what we need instead of running the
            //calculation per pervel.
            colorDistanceR = endColor.R - startColor.R;
            colorDistanceG = endColor.G - startColor.G;
            colorDistanceB = endColor.B - startColor.B;
            colorDistanceA = endColor.A - startColor.A;

            //set the pixels
            for (int i = 0; i < colors.Length; i++)
            {
                // Progress runs over the pixel array in row order, so the blend moves down the
                // texture by rows, not across a single row; the last pixel stops just short of
                // endColor.
                currentPercentage = (float)i / colors.Length;

                // Channel differences may be negative; the casts truncate each blended value
                // toward zero.
                colors[i] = new Color((int)(startColor.R + (colorDistanceR * currentPercentage)),
                                   (int)(startColor.G + (colorDistanceG * currentPercentage)),
                                   (int)(startColor.B + (colorDistanceB * currentPercentage)),
                                   (int)(startColor.A + (colorDistanceA * currentPercentage)));
            }

            //Transfer our colors to the texture, and return the texture
            gradientTexture.SetData(colors);
            return gradientTexture;
        }

        /// <summary>
        /// Places an object on the screen to avoid blocking a point.  It does so by determining if the point
        /// is in the lower-half or the upper-half of the screen.  If in the lower-half of the screen, the object
        /// will be placed at the quarter height.  If the provided point is in the upper-half of the screen, the
        /// object will be placed in the bottom quarter of the screen.
        /// </summary>
        /// <param name="screenRect">The area which to move the object in.</param>
        /// <param name="itemRect">The item to move within the screenRect</param>
        /// <param name="charPosition">The position to avoid blocking</param>
        /// <returns>A position Vector2 containing the suggested position.</returns>
        public static Vector2 PlaceVerticalToAvoidPoint(Rectangle screenRect, Rectangle itemRect, 
            Vector2 charPosition)
        {
            // Only the horizontal centre is relative; the offset is not added to screenRect.X, and
            // the result is truncated by integer division.
            float centerHorizontally = (screenRect.Width - itemRect.Width) / 2;

            //if the charPosition is below the center of the screen, return an area on the top
            // of the screen
            if (charPosition.Y > (screenRect.Height / 2))
            {
                // Fixed 70 and half-height plus 80 pixel offsets place the item near the top or
                // lower half whatever the item height.
                return new Vector2(centerHorizontally, 70);
            }

            //else it's on the upper half of the screen, so return a position on the bottom
            return new Vector2(centerHorizontally, (screenRect.Height / 2) + 80);
        }

        /// <summary>
        /// Divides the input rectangle into a number of equally sized Rectangles.
        /// </summary>
        /// <param name="row">The Rectangle to split.</param>
        /// <param name="columnCount">The number of column Rectangles to output.</param>
        /// <returns>The array containing the properly sized columns.</returns>
        /// <remarks>
        /// 'columnCount' is not clamped and passing in a zero value will result in an index out of bounds excpetion.
        /// Pixel level sizing is also not respected, so expect roudning errors.
        /// </remarks>
        private static Rectangle[] splitRowIntoEqualColumns(Rectangle row, int columnCount)
        {
            Rectangle[] columns = new Rectangle[columnCount];

            // Remainder pixels are dropped; a width of 100 split into 3 gives 33-wide columns and
            // leaves 1 pixel unused.
            int columnWidth = row.Width / columns.Length;

            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = new Rectangle(row.X + (columnWidth * i), row.Y, columnWidth, row.Height);
            }
            return columns;
        }

        /// <summary>
        /// Forces the vector's x and y values to int values
        /// </summary>
        /// <param name="vector">The vector to round off.</param>
        /// <remarks>
        /// Makes it easier to avoid sub-pixel rendering, which can cause artifacting when working
        /// in 2D.  Sub-pixel render smears the pixel boundaries using a bilnear interpolation, which is
        /// smoothing the rendering at a little cost of file size and memory.
        /// </remarks>
        /// <returns></returns>
        private static Vector2 forceVectorToIntegerValues(Vector2 vector)
        {
            // Truncation rather than rounding; negative coordinates move toward zero.
            vector.X = (int)vector.X;
            vector.Y = (int)vector.Y;

            return vector;
        }
    }
}
