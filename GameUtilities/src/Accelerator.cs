/*
 * Tracks a speed that grows linearly with elapsed game time up to a cap. Update must be called
 * each frame, and ResetVelocity sets the speed back to its starting value of 1.
 */
using Microsoft.Xna.Framework;

namespace GameUtilities
{
    public class Accelerator
    {
        private int maxVelocity = 50;
        private int initialVelocity = 1;
        private int acceleration = 10;
        private double velocity;

        public int Acceleration
        {
            get { return acceleration; }
            set { acceleration = value; }
        }

        public int Velocity
        {
            get { return (int)velocity; }
            set { velocity = value; }
        }

        public int MaxVelocity
        {
            get { return maxVelocity; }
            set { maxVelocity = value; }
        }

        public void ResetVelocity()
        {
            velocity = initialVelocity;
        }

        public void Update(GameTime gameTime)
        {
            // velocity is a double so gains under one unit per frame still add up. For example,
            // acceleration 10 at 60 frames per second adds about 0.167 per Update, and Velocity,
            // truncated to int, reads 1 until the sum reaches 2.
            velocity += Acceleration * gameTime.ElapsedGameTime.TotalSeconds;

            if (velocity > maxVelocity)
                velocity = maxVelocity;                
        }
    }
}
