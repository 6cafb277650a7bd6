/*
 * Chooses which screen dimension drives scaling when the window's aspect ratio differs from the
 * design ratio. It also computes the offset that centres the scaled image along the other
 * dimension. The scale factor itself is passed in, not computed here.
 */
using Microsoft.Xna.Framework;

namespace TunnelLords
{
    public class GraphicsAdapterHelper
    {
        public ScaleDirection FindScaleDirection(ScaleType scaleType, float defaultAspectRatio, float currentAspectRatio)
        {
            // Any scale type other than NoClipping takes the clipping rule, which is the reverse
            // comparison.
            if (scaleType == ScaleType.NoClipping) return FindScaleDirectionNoClipping(defaultAspectRatio, currentAspectRatio);

            return FindScaleDirectionWhenClipping(defaultAspectRatio, currentAspectRatio);
        }

        public Vector2 FindScreenOffset(ScaleDirection scaleDirection, float screenScale, int screenWidth,
            int screenHeight, int defaultScreenWidth, int defaultScreenHeight)
        {
            Vector2 screenOffset = Vector2.Zero;

            if (scaleDirection == ScaleDirection.ScaleByHeight)
            {
                screenOffset.X = (screenWidth - defaultScreenWidth * screenScale) / 2;
            }
            else
            {
                // Example: ScaleByWidth with a 1280x720 design on a 1024x768 screen at scale 0.8
                // gives a scaled height of 576 and a Y offset of (768 - 576) / 2 = 96.
                screenOffset.Y = (screenHeight - defaultScreenHeight * screenScale) / 2;
            }

            return screenOffset;
        }

        ScaleDirection FindScaleDirectionWhenClipping(float defaultAR, float currentAR)
        {
            if (defaultAR < currentAR)
                return ScaleDirection.ScaleByWidth;
            else
                return ScaleDirection.ScaleByHeight;
        }

        /// <summary>
        /// Without clipping, a design wider than the screen (16:9 design on a 4:3 screen) fits by
        /// width, so the whole design shows and the leftover space is vertical.
        /// </summary>
        ScaleDirection FindScaleDirectionNoClipping(float defaultAR, float currentAR)
        {
            if (defaultAR > currentAR)
                return ScaleDirection.ScaleByWidth;
            else
                return ScaleDirection.ScaleByHeight;
        }
    }
}
