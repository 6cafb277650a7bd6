/*
 * Simulates hull temperature on each Update. Heat is added in proportion to depth, 25% more while
 * drilling. Cooling grows with the square of the temperature. Damage is returned once the
 * temperature passes 80% of the maximum. The temperature is written straight into the shared state
 * info, which SetDrillshipInfo must supply before the first Update.
 */
namespace TunnelLords.Drillship
{
    using System;

    using Microsoft.Xna.Framework;

    internal class TemperatureManager
    {
        #region Fields

        private const float tempDamageBase = 0.0075f;

        private const float coolingBaseMultipler = 0.25f;

        private DrillshipStateInfo drillshipInfo;

        #endregion

        #region Public Methods and Operators

        public void SetDrillshipInfo(DrillshipStateInfo drillshipInfo)
        {
            this.drillshipInfo = drillshipInfo;
        }

        public float Update(GameTime gameTime, DrillshipState drillshipState, bool isFlying, float currentDepth)
        {
            double elapsedSeconds = gameTime.ElapsedGameTime.TotalSeconds;

            double heating = currentDepth / 10f * elapsedSeconds;
            if (drillshipState.IsDrilling())
            {
                heating *= 1.25;
            }

            this.drillshipInfo.CurrentTemperature += (float)heating;

            // At temperature 20 with CoolingMultiplier 0, cooling is (0.25 + 4) per second, so a
            // hotter hull sheds heat faster.
            double cooling = (coolingBaseMultipler + this.drillshipInfo.CoolingMultiplier + Math.Pow(this.drillshipInfo.CurrentTemperature / 10f, 2)) * elapsedSeconds;
            this.drillshipInfo.CurrentTemperature -= (float)cooling;

            return this.determineDamage();
        }

        #endregion

        #region Methods

        private float determineDamage()
        {
            float overheat = this.drillshipInfo.CurrentTemperature - this.drillshipInfo.MaxTemperature * 0.8f;
            if (overheat <= 0f)
            {
                return 0f;
            }

            // With a maximum of 100 and a temperature of 90, the overheat is 10 and the damage is
            // 0.075. That amount is returned per call and is not scaled by frame time.
            return tempDamageBase * overheat;
        }

        #endregion
    }
}
