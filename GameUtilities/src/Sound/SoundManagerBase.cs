/*
 * Holds the volume and mute state that sound managers share as a game component, and keeps Volume
 * between 0 and 1 in the setter and in the step methods.
 */
using Microsoft.Xna.Framework;

namespace GameUtilities.Sound
{
    public abstract class SoundManagerBase : GameComponent
    {
        private bool isMuted;
        private float volume = 0.5f;
        
        public SoundManagerBase(Game game)
            : base(game)
        {
        }

        public virtual float Volume
        {
            get { return volume; }
            // A value of 1.3 is stored as 1, and a value of -0.2 is stored as 0.
            set { volume = MathHelper.Clamp(value, 0, 1); }
        }

        public virtual bool Muted
        {
            get { return isMuted; }
            set { isMuted = value; }
        }

        public virtual void CycleMute()
        {
            // Changes the field directly, so an override of the Muted setter does not run here.
            if (isMuted)
            {
                isMuted = false;
            }
            else
            {
                isMuted = true;
            }
        }

        public virtual void IncreaseVolume()
        {
            // Steps by 0.1 on the field, skipping the Volume setter; 0.95 becomes 1.
            volume = MathHelper.Clamp(volume + 0.1f, 0, 1);
        }

        public virtual void DecreaseVolume()
        {
            volume = MathHelper.Clamp(volume - 0.1f, 0, 1);
        }
    }
}
