using Microsoft.Xna.Framework;

namespace TunnelLords.Drillship
{
    /// <summary>
    /// Calculates fuel usage based on drillshipState and time active in that state.
    /// </summary>
    class FuelCalculator
    {
        const float fuelUsePerSecondDrilling = 4f;

        const float fuelUsePerSecondMoving = 2f;

        readonly int yFuelUseStart;


        /// <summary>
        /// yFuelUseStart is the first tile row, in the same units as the location passed to Update,
        /// where movement begins to cost fuel.
        /// </summary>
        public FuelCalculator( int yFuelUseStart)
        {
            this.yFuelUseStart = yFuelUseStart;
        }

        /// <summary>
        /// Returns the amount of fuel used based on which state and how
        /// much time has passed.
        /// </summary>
        public float Update(GameTime gameTime, DrillshipState state, Point location, bool isFlying)
        {
            float secondsElapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (state.IsDrilling())
            {
                // Drilling takes priority over moving and costs 4 fuel per second wherever the
                // drillship is, so one second of drilling uses 4 fuel.
                return findFuelUsedDrilling(secondsElapsed);
            }
            else if ((state.IsMovingHorizontally() || isFlying) && (location.Y >= yFuelUseStart))
            {
                return findFuelUsedMoving(secondsElapsed);
            }
            // Parked, falling without jets, or idle in any other state uses no fuel.
            return 0;
        }

        private float findFuelUsedDrilling(float secondsDrilled)
        {
            return secondsDrilled * fuelUsePerSecondDrilling;
        }

        private float findFuelUsedMoving(float secondsMoved)
        {
            return secondsMoved * fuelUsePerSecondMoving;
        }
    }
}
