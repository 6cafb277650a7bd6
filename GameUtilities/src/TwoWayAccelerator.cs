/*
 * Drives a signed speed that accelerates in the direction passed to Update, brakes toward zero
 * when no direction is given, and is clamped to separate positive and negative limits.
 * NumberSign.Positive or Negative adds the matching acceleration times elapsed seconds, and any
 * other value calls dampen. When the requested direction opposes the current speed and a
 * deceleration is set, the speed is first braked at the dampen rate. It only accelerates the new
 * way once it has reached zero.
 */
using System;
using Microsoft.Xna.Framework;

namespace GameUtilities
{
    public class TwoWayAccelerator
    {
        private double positiveAcceleration;
        private double negativeAcceleration;

        /// <summary>
        /// maxNegSpeed is used as a lower bound, so it is meant to be below zero, for example -5. A
        /// limit of 0 means no clamp in that direction.
        /// </summary>
        private double maxNegSpeed;
        private double maxPosSpeed;
        private double currentSpeed;
        /// <summary>
        /// Braking rate in speed units per second. At 0, the default, speed never decays and
        /// opposite input accelerates straight through zero.
        /// </summary>
        private double deceleration;

        /// <summary>
        /// The signs are required so that each acceleration pushes speed the way its name says.
        /// </summary>
        public TwoWayAccelerator(double positiveAcceleration, double negativeAcceleration)
        {
            if (negativeAcceleration >= 0)
                throw new ArgumentException("must be less than zero", "negativeAcceleration");

            if (positiveAcceleration <= 0)
                throw new ArgumentException("must be greater than zero", "positiveAcceleration");

            this.positiveAcceleration = positiveAcceleration;
            this.negativeAcceleration = negativeAcceleration;
        }

        public double CurrentSpeed
        {
            get { return currentSpeed; }
            set { currentSpeed = value; }
        }

        public void MaxSpeed(double maxSpeed)
        {
            maxNegSpeed = maxPosSpeed = maxSpeed;
        }

        public void Dampen(double dampen)
        {
            deceleration = dampen;
        }

        public void MaxSpeed(double maxPositiveSpeed, double maxNegativeSpeed)
        {
            maxPosSpeed = maxPositiveSpeed;
            maxNegSpeed = maxNegativeSpeed;
        }

        public void ChangeAcceleration(double acceleration)
        {
            positiveAcceleration = negativeAcceleration = acceleration;
        }

        public void ChangeAcceleration(double positiveAcceleration, double negativeAcceleration)
        {
            this.positiveAcceleration = positiveAcceleration;
            this.negativeAcceleration = negativeAcceleration;
        }

        public void ResetSpeed()
        {
            currentSpeed = 0;
        }

        public void Update(GameTime gameTime, NumberSign numberSign)
        {
            double elapsedSeconds = gameTime.ElapsedGameTime.TotalSeconds;

            if (numberSign == NumberSign.Positive)
            {
                updatePositiveAccel(elapsedSeconds);
            }
            else if (numberSign == NumberSign.Negative)
            {
                updateNegativeAccel(elapsedSeconds);
            }
            else
            {
                dampen(elapsedSeconds);
            }
        }

        /// <summary>
        /// Moves speed toward zero by deceleration times seconds and stops at zero without crossing
        /// it. For example, speed 0.5 with deceleration 60 over 1/60 s gives 0.5 - 1 = -0.5, which
        /// is clamped to 0.
        /// </summary>
        private void dampen(double elapsedSeconds)
        {            
            if (currentSpeed > 0)
            {
                currentSpeed -= elapsedSeconds * deceleration;

                if (currentSpeed < 0)
                {
                    currentSpeed = 0f;
                }

                return;
            }
            else if (currentSpeed < 0)
            {
                currentSpeed += elapsedSeconds * deceleration;

                if (currentSpeed > 0)
                {
                    currentSpeed = 0f;
                }
            }
        }

        private void updatePositiveAccel(double elapsedSeconds)
        {
            if (currentSpeed < 0 && deceleration != 0)
            {
                // If the braked speed is still nonzero, this frame adds no acceleration. If it
                // just hit zero, acceleration is added in the same frame.
                dampen(elapsedSeconds);

                if (currentSpeed != 0)
                    return;
            }

            currentSpeed += positiveAcceleration * elapsedSeconds;

            // A limit of 0 leaves the positive speed unbounded.
            if (maxPosSpeed == 0) return;

            if (currentSpeed > maxPosSpeed)
                currentSpeed = maxPosSpeed;
        }

        private void updateNegativeAccel(double elapsedSeconds)
        {
            if (currentSpeed > 0 && deceleration != 0)
            {
                dampen(elapsedSeconds);

                if (currentSpeed != 0)
                    return;
            }

            currentSpeed += negativeAcceleration * elapsedSeconds;

            if (maxNegSpeed == 0) return;

            if (currentSpeed < maxNegSpeed)
                currentSpeed = maxNegSpeed;
        }
    }
}
