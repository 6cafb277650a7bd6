// Stand-in for XNA's Xbox 360 Microsoft.Xna.Framework.GamerServices (Guide, sign-in, store and
// presence services), which MonoGame does not have. Here no Guide overlay is ever shown, nobody is
// signed in, and the game is answered as unpaid (trial mode).
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum NotificationPosition { TopCenter }

    public enum MessageBoxIcon { Warning }

    public enum GamerPresenceMode { AtMenu, Losing, Winning }

    public static class Guide
    {
        public static bool IsVisible
        {
            get { return false; }
        }

        public static bool IsTrialMode
        {
            get { return true; }
        }

        public static bool SimulateTrialMode { get; set; }

        public static NotificationPosition NotificationPosition { get; set; }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// There is no message box to show: it completes at once with no button chosen.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            return CompletedResult.Complete(callback, state);
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return null;
        }
    }

    /// <summary>
    /// An operation that finished when it began.
    /// </summary>
    public class CompletedResult : IAsyncResult
    {
        private CompletedResult(object state)
        {
            AsyncState = state;
        }

        public object AsyncState { get; private set; }

        public System.Threading.WaitHandle AsyncWaitHandle
        {
            get { return new System.Threading.ManualResetEvent(true); }
        }

        public bool CompletedSynchronously
        {
            get { return true; }
        }

        public bool IsCompleted
        {
            get { return true; }
        }

        public static IAsyncResult Complete(AsyncCallback callback, object state)
        {
            CompletedResult result = new CompletedResult(state);
            if (callback != null)
                callback(result);
            return result;
        }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers = new SignedInGamerCollection();
    }

    public class SignedInGamerCollection
    {
        /// <summary>
        /// Nobody is signed in.
        /// </summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public class SignedInGamer : Gamer
    {
        public GamerPrivileges Privileges { get; private set; }

        public GamerPresence Presence { get; private set; }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get; private set; }
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }
}
