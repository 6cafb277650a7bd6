using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Input;
using Xunit;

// One game runs at a time: MonoGame's keyboard and window are global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TunnelLords.Tests
{
    /// <summary>
    /// The whole game, started once as Program.Main starts it (it needs a display), with its
    /// settings and saves in a temporary home.
    /// </summary>
    public class GameFixture : IDisposable
    {
        public readonly string Home = Path.Combine(Path.GetTempPath(), "TunnelLordsGame" + Guid.NewGuid());

        public GameFixture()
        {
            Directory.CreateDirectory(Path.Combine(Home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", Home);
            Game = new global::TunnelLords.TunnelLords();
            Game.RunOneFrame();
        }

        internal global::TunnelLords.TunnelLords Game { get; private set; }

        /// <summary>
        /// A private field of the game, such as its map or ship.
        /// </summary>
        internal T Get<T>(string field)
        {
            return Field<T>(Game, field);
        }

        /// <summary>
        /// Follows private fields from an object, e.g. the map's HUD manager and then its screen;
        /// a field may be declared by a base class.
        /// </summary>
        internal static T Field<T>(object owner, params string[] path)
        {
            foreach (string name in path)
            {
                Type type = owner.GetType();
                while (type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance) == null)
                {
                    type = type.BaseType;
                }
                owner = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
            }
            return (T)owner;
        }

        /// <summary>
        /// The keys the window reports as held down.
        /// </summary>
        internal static List<Keys> HeldKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        /// <summary>
        /// Runs the game loop for the given number of frames (about 1/60 s each).
        /// </summary>
        internal void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Game.RunOneFrame();
            }
        }

        /// <summary>
        /// Holds the keys down, as the window would report them, for the given frames, then lets
        /// them go for one frame.
        /// </summary>
        internal void Hold(int frames, params Keys[] keys)
        {
            List<Keys> down = HeldKeys;
            down.AddRange(keys);
            Frames(frames);
            down.RemoveAll(key => Array.IndexOf(keys, key) >= 0);
            Frames(1);
        }

        internal void Press(params Keys[] keys)
        {
            Hold(1, keys);
        }

        /// <summary>
        /// Presses the keys one after another, running the given frames after each so that a
        /// screen can open or close.
        /// </summary>
        internal void PressEach(int frames, params Keys[] keys)
        {
            foreach (Keys key in keys)
            {
                Press(key);
                Frames(frames);
            }
        }

        public void Dispose()
        {
            Game.Dispose();
            Directory.Delete(Home, true);
        }
    }
}
