// Stand-in for XNA's Xbox 360 Microsoft.Xna.Framework.Storage, which MonoGame does not have. The
// storage device is this machine's disk, chosen at once with no selector shown, and a container is
// a folder on it under the user's documents: SavedGames/<container name>.
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            return CompletedResult.Complete(callback, state);
        }

        /// <summary>
        /// Here this always returns a new device and never null; XNA's returns null when the player
        /// cancels the selector.
        /// </summary>
        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            return CompletedResult.Complete(callback, displayName);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return new StorageContainer(this, (string)result.AsyncState);
        }
    }

    public class StorageContainer : IDisposable
    {
        private readonly string folder;

        public StorageContainer(StorageDevice device, string displayName)
        {
            StorageDevice = device;
            folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SavedGames", displayName);
            Directory.CreateDirectory(folder);
        }

        public StorageDevice StorageDevice { get; private set; }

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Here this only marks the container disposed; XNA's Dispose also commits the container's
        /// changes to the device.
        /// </summary>
        public void Dispose()
        {
            IsDisposed = true;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(folder, file));
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode mode)
        {
            return File.Open(Path.Combine(folder, file), mode);
        }
    }
}
