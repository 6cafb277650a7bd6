using System;
using System.IO;
using GameUtilities.XnaStorage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using TunnelLordsData;

namespace TunnelLords.Persistence
{
    /// <summary>
    /// Lists the save slots: a file name for every slot and the overview of each saved one. The PC
    /// reads files in the game's folder; the Xbox first gets a storage device and container.
    /// </summary>
    class BuildSavedGameMenu
    {
        /// <summary>
        /// PersistenceScreen is 600 high and its menu starts 85 below its top.
        /// </summary>
        private const int menuHeight = 600 - 85;

        private readonly GameLoader loader;
        private readonly string gameWindowsWorkingDirectory;
        private readonly int slotCount;
        private readonly GettingStorageDevice gettingDevice = new GettingStorageDevice();
        private readonly GettingStorageContainer gettingContainer = new GettingStorageContainer();
        private StorageDevice device;
        private StorageContainer container;

        public BuildSavedGameMenu(ContentManager content, string gameWindowsWorkingDirectory)
        {
            loader = new GameLoader(content);
            this.gameWindowsWorkingDirectory = gameWindowsWorkingDirectory;

            // As many slots as the menu shows without scrolling; a slot's box is 4 lines of body
            // text plus 23 pixels.
            int slotHeight = (content.Load<SpriteFont>("Fonts/BodyFont").LineSpacing * 4) + 23;
            slotCount = menuHeight / slotHeight;
        }

        public bool IsComplete { get; private set; }

        /// <summary>
        /// Returns null for an empty slot or one whose file cannot be read; every slot gets a full
        /// path.
        /// </summary>
        public DrillshipSaveOverview[] BuildOverviewsNoGuide(PersistenceType persistenceType, out string[] saveFileNames)
        {
            saveFileNames = buildFileNames(gameWindowsWorkingDirectory);
            return readOverviews(saveFileNames, File.Exists, File.OpenRead);
        }

        /// <summary>
        /// Starts getting a container, showing the device selector first if no device is chosen.
        /// Call Update until IsComplete.
        /// </summary>
        public void BuildOverviewWithGuide(PersistenceType persistenceType)
        {
            IsComplete = false;
            container = null;
            if (device == null)
            {
                gettingDevice.Initialize();
            }
            else
            {
                gettingContainer.Initialize(device);
            }
        }

        public void Update()
        {
            if (IsComplete)
            {
                return;
            }

            if (device == null)
            {
                gettingDevice.Update();
                if (!gettingDevice.IsComplete)
                {
                    return;
                }

                // A cancelled selector completes with no device and no container.
                device = gettingDevice.StorageDevice;
                if (device == null)
                {
                    IsComplete = true;
                    return;
                }

                gettingContainer.Initialize(device);
            }

            gettingContainer.Update();
            if (gettingContainer.IsComplete)
            {
                container = gettingContainer.Container;
                IsComplete = true;
            }
        }

        /// <summary>
        /// Hands the container over to the caller, who disposes it; null if none was opened.
        /// </summary>
        public StorageContainer GetAndClearContainer(out DrillshipSaveOverview[] overviews, out string[] fileNames)
        {
            StorageContainer result = container;
            container = null;

            fileNames = buildFileNames("");
            overviews = null;
            if (result != null)
            {
                overviews = readOverviews(fileNames, result.FileExists, name => result.OpenFile(name, FileMode.Open));
            }

            return result;
        }

        /// <summary>
        /// The next BuildOverviewWithGuide shows the device selector again.
        /// </summary>
        public void ClearDevice()
        {
            device = null;
        }

        private string[] buildFileNames(string folder)
        {
            var fileNames = new string[slotCount];
            for (int i = 0; i < slotCount; i++)
            {
                fileNames[i] = Path.Combine(folder, "Save" + (i + 1) + ".sav");
            }

            return fileNames;
        }

        private DrillshipSaveOverview[] readOverviews(string[] fileNames, Func<string, bool> fileExists, Func<string, Stream> openFile)
        {
            var overviews = new DrillshipSaveOverview[fileNames.Length];
            for (int i = 0; i < fileNames.Length; i++)
            {
                if (!fileExists(fileNames[i]))
                {
                    continue;
                }

                try
                {
                    using (Stream stream = openFile(fileNames[i]))
                    {
                        overviews[i] = loader.LoadOverview(stream);
                    }
                }
                catch
                {
                    // The slot stays null and shows as empty.
                }
            }

            return overviews;
        }
    }
}
