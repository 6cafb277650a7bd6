/*
 * Opens a storage container on a given device as a small state machine polled once per frame.
 * Initialize disposes any earlier container and arms the wait. Update waits until the Guide is
 * hidden and starts BeginOpenContainer, then on later calls polls the async result until it
 * completes and stores the container from EndOpenContainer. IsComplete turns true at that point,
 * and Container should be read only afterwards.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace GameUtilities.XnaStorage
{
    public class GettingStorageContainer
    {
        #region Fields

        private StorageContainer container;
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

        public StorageContainer Container
        {
            get { return container; }
        }
        #endregion
        #region Methods

        public void Initialize(StorageDevice device)
        {
            this.device = device;

            // The earlier container is disposed and dropped, so Container reads null until the new
            // open finishes.
            if (container != null && !container.IsDisposed)
                container.Dispose();
            container = null;

            isWaitingForGuide = true;
            isComplete = false;
        }

        public void Update()
        {
            if (isComplete)
                return;

            if (isWaitingForGuide)
            {
                if (!Guide.IsVisible)
                {
                    isWaitingForGuide = false;

                    result = device.BeginOpenContainer("RPG Demo", null, null);
                }
            }
            else
            {
                // A null result is treated as finished with no container. This is also the path
                // taken if Update runs before Initialize, because isWaitingForGuide starts false.
                if (result == null)
                {
                    isComplete = true;
                    container = null;
                    return;
                }

                if (result.IsCompleted)
                {
                    isComplete = true;
                    container = device.EndOpenContainer(result);
                }
            }
        }

        #endregion
    }
}
