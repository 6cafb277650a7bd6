/*
 * Asks the player to pick a storage device through the platform selector, polled once per frame.
 * Initialize clears the device and arms the wait. Update waits for the Guide to be hidden and
 * calls BeginShowSelector, then on later frames checks the async result and stores the device from
 * EndShowSelector, setting IsComplete.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace GameUtilities.XnaStorage
{
    public class GettingStorageDevice
    {
        #region Fields

        private StorageDevice device;
        private IAsyncResult result;
        private bool isWaitingForGuide;
        private bool isComplete;

        #endregion
        #region Properties

        public bool IsComplete
        {
            get { return isComplete; }
        }

        public StorageDevice StorageDevice
        {
            get { return device; }
        }
        #endregion
        #region Methods

        public void Initialize()
        {
            device = null;
            isWaitingForGuide = true;
            isComplete = false;
        }

        public void Update()
        {
            if (isComplete)
                return;

            if (isWaitingForGuide)
            {
                updateWaitingForGuide();
            }
            else
            {
                updateWaitingForDeviceSelection();
            }
        }

        private void updateWaitingForGuide()
        {
            if (!Guide.IsVisible)
            {
                isWaitingForGuide = false;

                try
                {
                    result = StorageDevice.BeginShowSelector(null, null);
                }
                catch
                {
                    // Any exception from starting the selector ends the process at once with a
                    // null device. Callers must therefore check StorageDevice for null after
                    // IsComplete.
                    isComplete = true;
                    device = null;
                }
            }
        }

        private void updateWaitingForDeviceSelection()
        {
            // Initialize must run before the first Update. Otherwise isWaitingForGuide starts
            // false and result is still null here.
            if (result.IsCompleted)
            {
                isComplete = true;
                device = StorageDevice.EndShowSelector(result);
            }
        }

        #endregion
    }
}
