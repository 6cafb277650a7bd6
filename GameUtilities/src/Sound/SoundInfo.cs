/*
 * Pairs a sound key with its SoundEffectInstance, its fade-in and fade-out flags and the number of
 * the queue holding it. Every member is a plain read-write value.
 */
using Microsoft.Xna.Framework.Audio;

namespace GameUtilities.Sound
{
    public class SoundInfo
    {
        private SoundEffectInstance instance;
        private string key;
        private bool isFadingOut;

        public SoundInfo(string key, SoundEffectInstance instance)
        {
            this.key = key;
            this.instance = instance;
        }

        #region Properties
        public SoundEffectInstance Instance
        {
            get
            {
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }

        public bool IsFadingOut
        {
            get { return isFadingOut; }
            set { isFadingOut = value; }
        }

        public bool IsFadingIn { get; set; }

        /// <summary>
        /// SoundQueue sets this to 0 on the item that empties its queue. The queue numbers it
        /// generates start at 1.
        /// </summary>
        public int QueueNumber { get; set; }
        #endregion
    }
}
