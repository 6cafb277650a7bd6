/*
 * Applies each frame's environmental effects to the drillship's state: fuel burned, collision
 * damage, radiation from carried minerals and overheating. After a damaging collision it also
 * triggers controller vibration. It owns one calculator per effect and writes their results
 * through the shared DrillshipStateInfo object. SetDrillshipStateInfo must run before Update,
 * because Update uses that object and so does the temperature manager.
 */
namespace TunnelLords.Drillship
{
    using System.Collections.Generic;

    using GameUtilities.Input;

    using Microsoft.Xna.Framework;

    internal class DrillshipEnvironmentHelper
    {
        #region Fields

        private readonly InputLibrary inputLibrary;

        private readonly RadiationCalculator radiationCalc;

        private readonly FuelCalculator fuelCalculator;

        private readonly CollisionDamageFinder collisionFinder;

        private readonly TemperatureManager tempManager;

        private DrillshipStateInfo drillshipStateInfo;

        private DrillshipState oldDrillshipState;

        #endregion

        #region Constructors and Destructors

        public DrillshipEnvironmentHelper(InputLibrary inputLibrary, int townYLevel, Dictionary<string, Mineral> mineralDic)
        {
            this.inputLibrary = inputLibrary;
            // The fuel calculator is given the row just below town, one more than the collision
            // finder receives.
            this.fuelCalculator = new FuelCalculator(townYLevel + 1);
            this.collisionFinder = new CollisionDamageFinder(townYLevel);
            this.radiationCalc = new RadiationCalculator(mineralDic);
            this.tempManager = new TemperatureManager();
        }

        #endregion

        #region Public Properties

        public bool DamagingCollisionOccured
        {
            get
            {
                return this.collisionFinder.DidDamagingCollisionOccur;
            }
        }

        #endregion

        #region Public Methods and Operators

        public void SetDrillshipStateInfo(DrillshipStateInfo drillshipStateInfo)
        {
            this.drillshipStateInfo = drillshipStateInfo;
            this.tempManager.SetDrillshipInfo(drillshipStateInfo);
        }

        public void Update(GameTime gameTime, DrillshipState drillshipState, Vector2 velocity, Point location, bool isFlying, float depth)
        {
            float fuelUsed = this.fuelCalculator.Update(gameTime, drillshipState, location, isFlying);
            // Negating the result means a positive amount from the calculator lowers the fuel.
            this.drillshipStateInfo.ChangeFuel(fuelUsed * -1f);

            // location.Y is the tile row. The collision finder compares it with the town row so
            // that no damage is dealt in town.
            float collisionDamage = this.collisionFinder.CheckForDamage(velocity, location.Y);
            if (collisionDamage != 0f)
            {
                this.drillshipStateInfo.ChangeHealth(collisionDamage * -1f);
            }

            // Unlike collision and temperature, the radiation value goes to ChangeHealth without
            // negation, so its own sign decides whether health rises or falls.
            float radiationChange = this.radiationCalc.Update(gameTime, this.drillshipStateInfo.Minerals);
            if (radiationChange != 0f)
            {
                this.drillshipStateInfo.ChangeHealth(radiationChange);
            }

            float temperatureDamage = this.tempManager.Update(gameTime, drillshipState, isFlying, depth);
            if (temperatureDamage != 0f)
            {
                this.drillshipStateInfo.ChangeHealth(temperatureDamage * -1f);
            }

            // Reads the flag set by the CheckForDamage call above, so the vibration matches this
            // frame's collision. In town the flag keeps its previous value.
            if (this.collisionFinder.DidDamagingCollisionOccur)
            {
                this.inputLibrary.ActivateVibration(0.5f, 0.5f);
            }

            this.oldDrillshipState = drillshipState;
        }

        #endregion
    }
}
