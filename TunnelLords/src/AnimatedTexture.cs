/*
 * Cycles through a fixed set of textures, showing each one for FrameDuration. Update advances a
 * Timer and steps to the next frame when the timer completes, wrapping back to the first frame.
 */
using GameUtilities;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TunnelLords
{
    class AnimatedTexture
    {
        public AnimatedTexture(float frameDuration, params Texture2D[] textures)
        {
            timer.WaitTime = frameDuration;
            this.textures = textures;
        }

        public Texture2D CurrentTexture
        {
            // An empty texture array makes this throw IndexOutOfRangeException.
            get { return textures[animationIndex]; }
        }

        public float FrameDuration
        {
            get { return timer.WaitTime; }
        }

        public void ResetTime()
        {
            timer.Reset();
            animationIndex = 0;
        }

        public void Update(GameTime gameTime)
        {
            timer.Update(gameTime);

            // At most one frame advances per Update call; with three textures the index runs 0, 1,
            // 2, 0.
            if (timer.IsComplete)
            {
                timer.Reset();
                ++animationIndex;
                if (animationIndex >= textures.Length) animationIndex = 0;
            }
        }

        readonly Texture2D[] textures;
        int animationIndex = 0;
        readonly Timer timer = new Timer();
    }
}
