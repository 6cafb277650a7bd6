/*
 * Keeps this frame's and the last frame's keyboard state, so callers can ask whether a key went
 * down, came up or stayed down between two consecutive Updates. Update must run before the queries
 * each frame. It also stores the GameTime it received, which Time returns.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace GameUtilities.Input
{
    public class KeyboardInputManager : GameComponent
    {
        #region Fields

        private KeyboardState currentKeyboard;
        private KeyboardState lastKeyboard;

        private GameTime gameTime;
        #endregion
        #region Constructors

        public KeyboardInputManager(Game game)
            : base(game)
        { }

        #endregion
        #region Properties

        public GameTime Time
        {
            get { return gameTime; }
        }

        #endregion
        #region Methods

        public override void Update(GameTime gameTime)
        {
            updateInputs();

            this.gameTime = gameTime;

            base.Update(gameTime);
        }

        public bool WasKeyPressed()
        {
            // True when any key went down this frame, as the keyed overload tells for one key.
            foreach (Keys key in currentKeyboard.GetPressedKeys())
            {
                if (WasKeyPressed(key))
                    return true;
            }
            return false;
        }

        public bool WasKeyPressed(Keys key)
        {
            return currentKeyboard.IsKeyDown(key)
                && lastKeyboard.IsKeyUp(key);
        }

        public bool WasKeyReleased(Keys key)
        {
            return currentKeyboard.IsKeyUp(key) && lastKeyboard.IsKeyDown(key);
        }

        public bool IsKeyHeld(Keys key)
        {
            // False on the first frame of a press, since the previous snapshot still shows the key
            // up.
            return currentKeyboard.IsKeyDown(key) && lastKeyboard.IsKeyDown(key);
        }

        private void updateInputs()
        {
            lastKeyboard = currentKeyboard;

            // lastKeyboard starts as a default state with no keys down. So any key already held at
            // the first Update reads as pressed.
            currentKeyboard = Keyboard.GetState(PlayerIndex.One);
        }

        #endregion
    }
}
