/*
 * Screen that starts a marketplace purchase for the active player through the XNA Guide.
 * TransitionIn picks one path: open the marketplace if the signed-in gamer may purchase, show an
 * error if a gamer is signed in without that privilege, or show sign-in otherwise. While waiting
 * for sign-in, Update re-runs TransitionIn once a gamer appears and transitions out when the Guide
 * closes. Otherwise Update drives the error screen and transitions out once it is hidden. IsHidden
 * also counts the error screen, so the owner waits for it too.
 */
using GameUtilities;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace TunnelLords
{
    class PurchaseManager : Screen
    {
        #region Fields (2) 

        readonly WarningScreen cannotScreen;
        /// <summary>
        /// Set just before ShowSignIn is called, and cleared by TransitionIn or by a failed call.
        /// </summary>
        bool isWaitingToSignIn;

        #endregion Fields 

        #region Constructors (1) 

        public PurchaseManager(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager, SpriteFont bodyFont)
            : base(inputLibrary, soundManager)
        {
            // The error screen is laid out against a fixed 1280 by 720 rectangle.
            cannotScreen = new WarningScreen(content, inputLibrary, soundManager,
                "Error Purchasing Content.", new Rectangle(0, 0, 1280, 720), bodyFont);
        }

        #endregion Constructors 

        #region Properties (1) 

        public bool IsHidden
        {
            // Declared without override, so this only applies when called through a
            // PurchaseManager reference, not through Screen.
            get { return (base.IsHidden && cannotScreen.IsHidden); }
        }

        #endregion Properties 

        #region Methods (8) 

        public override void TransitionIn()
        {
            ForceActive();
            // Cleared on every entry, so a re-run from Update after sign-in leaves waiting mode.
            isWaitingToSignIn = false;
            PlayerIndex index = inputLibrary.ActivePlayer;

            if(canPurchaseContent(index))
            {
                beginShowMarketPlace(index);
            }
            else
            {
                // Reached with no gamer or with one lacking AllowPurchaseContent, so a signed-in
                // gamer here means the privilege is missing.
                if(Gamer.SignedInGamers[index] != null)
                {
                    beginUnablePurchaseContentScreen();
                }
                else
                {
                    beginShowLogin();
                }
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);

            if(isWaitingToSignIn)
            {
                // Once a gamer signs in, TransitionIn runs again and now takes the marketplace or
                // error path.
                if(Gamer.SignedInGamers[inputLibrary.ActivePlayer] != null)
                {
                    TransitionIn();
                }

                // Closing the Guide without signing in ends the screen.
                if(!Guide.IsVisible)
                {
                    TransitionOut();
                }
            }
            else
            {
                cannotScreen.Update(gameTime);

                // Leaves as soon as the error screen reports hidden, for instance after it is
                // dismissed.
                if(cannotScreen.IsHidden)
                {
                    TransitionOut();
                }
            }
        }

        public override void Draw(SpriteBatch batch)
        {
            if(!cannotScreen.IsHidden)
            {
                cannotScreen.Draw(batch);
            }
        }

        bool canPurchaseContent(PlayerIndex player)
        {
            // Gamer.SignedInGamers returns null for a player index with nobody signed in, and that
            // counts as unable to purchase.
            SignedInGamer gamer = Gamer.SignedInGamers[player];

            if(gamer != null)
            {
                return gamer.Privileges.AllowPurchaseContent;
            }

            return false;
        }

        void beginShowLogin()
        {
            try
            {
                isWaitingToSignIn = true;
                // One sign-in pane, online accounts only; the flag is set before the call so the
                // catch can undo it.
                Guide.ShowSignIn(1, true);
            }
            catch
            {
                isWaitingToSignIn = false;

                cannotScreen.ChangeBodyText(new string[]{
                    "There was an unexpected error.",
                    "Please re-attempt selection."
                });

                cannotScreen.TransitionIn();
            }
        }

        void beginShowMarketPlace(PlayerIndex index)
        {
            try
            {
                Guide.ShowMarketplace(index);
            }
            catch
            {
                // Any exception from the Guide shows a generic retry message instead of
                // propagating.
                cannotScreen.ChangeBodyText(new string[]{
                    "There was an unexpected error.",
                    "Please re-attempt selection."
                });

                cannotScreen.TransitionIn();
            }
        }

        void beginUnablePurchaseContentScreen()
        {
            cannotScreen.ChangeBodyText(new string[]{
                "Your account seems unable to purchase content.",
                "Please check your account settings.",
                "Then try your selection again."
            });

            cannotScreen.TransitionIn();
        }

        #endregion Methods 
    }
}
