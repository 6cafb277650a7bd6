/*
 * Keeps the drillship's sounds in step with the move manager on each Update. The thruster loops
 * while flying and one of two drilling loops plays while drilling. A wall hit sounds after a
 * damaging collision, and a driving loop plays while moving sideways on the ground. Each looping
 * sound is requested on every frame it applies and faded on frames it doesn't, so Update must run
 * every frame. The checks run in a fixed order: thruster, drilling, collision, driving.
 */
using TunnelLords.Drillship.Movement;

namespace TunnelLords.Drillship
{
    using System;

    using GameUtilities.Sound;

    internal class DrillshipSoundManager
    {
        #region Fields

        private const string driving = "Driving";

        private const string drilling = "Drilling";

        private const string magmaDrill = "MagmaDrill";

        private readonly SoundManager soundManager;

        private readonly DrillshipMoveManager moveManager;

        #endregion

        #region Constructors and Destructors

        public DrillshipSoundManager(SoundManager soundManager, DrillshipMoveManager moveManager)
        {
            this.soundManager = soundManager;
            this.moveManager = moveManager;
        }

        #endregion

        #region Public Methods and Operators

        public void PlayFindMineralSound()
        {
            this.soundManager.PlaySound("FindMineral");
        }

        /// <summary>
        /// Fades only the driving and regular drilling loops. The thruster and magma-drill sounds
        /// are not touched here.
        /// </summary>
        public void FadeSounds()
        {
            this.soundManager.FadeSound(driving);
            this.soundManager.FadeSound(drilling);
        }

        public void Update(bool didDamagingCollisionOccur, bool isDrillingMagma)
        {
            this.checkThrusterSound();
            this.checkDrillingSound(isDrillingMagma);
            this.checkCollisionSound(didDamagingCollisionOccur);
            this.checkDrivingSound();
        }

        #endregion

        #region Methods

        private void checkDrivingSound()
        {
            // Driving fades whenever the ship is flying, falling or drilling, before its speed is
            // even looked at.
            if (this.moveManager.IsDrillshipFlying || this.moveManager.IsDrillshipFalling || this.moveManager.DrillshipState.IsDrilling())
            {
                this.soundManager.FadeSound(driving);
                return;
            }

            // Requiring an X speed above 2 keeps the driving loop off during slow sideways motion.
            // For example, a velocity X of -1.5 falls through to the fade below.
            if (this.moveManager.DrillshipState.IsMovingHorizontally() && Math.Abs(this.moveManager.Velocity.X) > 2f)
            {
                this.soundManager.PlaySound(driving, true, false, MultiplePlayOptions.SingleExtend);
                return;
            }

            // This fallback also fades the regular drilling loop. checkDrillingSound has already
            // run earlier in the same Update.
            this.FadeSounds();
        }

        private void checkCollisionSound(bool didDamagingCollisionOccur)
        {
            if (didDamagingCollisionOccur)
            {
                this.soundManager.PlaySound("WallHit");
            }
        }

        private void checkThrusterSound()
        {
            if (this.moveManager.IsDrillshipFlying)
            {
                this.soundManager.PlaySound("Thruster", true, false, MultiplePlayOptions.SingleExtend);
                return;
            }

            this.soundManager.FadeSound("Thruster");
        }

        private void checkDrillingSound(bool isDrillingMagma)
        {
            // Magma drilling takes priority over ordinary drilling. Each branch fades the other
            // drilling loop, so only one of them is ever requested per frame.
            if (isDrillingMagma)
            {
                this.soundManager.PlaySound(magmaDrill, true, false, MultiplePlayOptions.SingleExtend);
                this.soundManager.FadeSound(drilling);
                return;
            }

            if (this.moveManager.IsDrilling)
            {
                this.soundManager.PlaySound(drilling, true, false, MultiplePlayOptions.SingleExtend);
                this.soundManager.FadeSound(magmaDrill);
                return;
            }

            this.soundManager.FadeSound(drilling);
            this.soundManager.FadeSound(magmaDrill);
        }

        #endregion
    }
}
