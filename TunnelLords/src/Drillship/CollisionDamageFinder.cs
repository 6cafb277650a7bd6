/*
 * Turns drops in drillship speed from one call to the next into collision damage. It remembers the
 * previous velocity between calls and records whether the latest check dealt damage. At or above
 * the town row it only records the velocity and returns zero.
 */
namespace TunnelLords.Drillship
{
    using System;

    using Microsoft.Xna.Framework;

    internal class CollisionDamageFinder
    {
        #region Fields

        private const int speedChangeCausingDamage = 10;

        private const int damageMultiplier = 2;

        private readonly int townYLevel;

        private Vector2 oldVelocity;

        private bool didDamagingCollisionOccur;

        #endregion

        #region Constructors and Destructors

        public CollisionDamageFinder(int townYLevel)
        {
            this.townYLevel = townYLevel;
        }

        #endregion

        #region Public Properties

        public bool DidDamagingCollisionOccur
        {
            get
            {
                return this.didDamagingCollisionOccur;
            }
        }

        #endregion

        #region Public Methods and Operators

        public int CheckForDamage(Vector2 currentVelocity, int yLevel)
        {
            if (yLevel <= this.townYLevel)
            {
                this.oldVelocity = currentVelocity;
                return 0;
            }

            // Each axis is judged separately and the two damages are added. For example, old (0,
            // 25) to new (0, 3) loses 22 on Y, which gives 44 damage.
            int damage = this.checkForDamage(this.oldVelocity.X, currentVelocity.X);
            damage += this.checkForDamage(this.oldVelocity.Y, currentVelocity.Y);
            // Only this path assigns the flag, so in the town branch it keeps whatever value it
            // had before.
            this.didDamagingCollisionOccur = damage > 0;
            this.oldVelocity = currentVelocity;
            return damage;
        }

        #endregion

        #region Methods

        private int checkForDamage(float oldSpeed, float currentSpeed)
        {
            float speedLost = Math.Abs(oldSpeed) - Math.Abs(currentSpeed);
            if (speedLost <= speedChangeCausingDamage)
            {
                return 0;
            }

            // Only speedLost is truncated before doubling. A loss of 10.5 passes the threshold and
            // yields (int)10.5 * 2 = 20, while exactly 10 yields 0.
            return (int)speedLost * damageMultiplier;
        }

        #endregion
    }
}
