using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Buttons = Microsoft.Xna.Framework.Input.Buttons;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace GameUtilities.Input
{
    /// <summary>
    /// This is the main class to use for all input checking
    /// </summary>
    public class InputLibrary
    {
        #region Fields

        /// <summary>
        /// Starts with an empty handler so raising the event needs no null check.
        /// </summary>
        public event Action<PrimaryInputChange> PrimaryInputChanged = a => { };

        /// <summary>
        /// Is vibration allowed in the game?
        /// </summary>
        private bool vibrateAllowed = true;

        /// <summary>
        /// The primary input device that'll get checked by default
        /// </summary>
        private InputDevice primaryInputDevice = InputDevice.Controller;

        /// <summary>
        /// Maps input commands to a list of their corresponding buttons
        /// </summary>
        private readonly Dictionary<InputCommands, KeyList> commandDictionary;

        /// <summary>
        /// Manages input checking for the keyboard
        /// </summary>
        private readonly KeyboardInputManager keyInputManager;

        /// <summary>
        /// An array of GamepadInputManager's that checks the four connected
        /// controller indices up to four
        /// </summary>
        private GamepadInputManager[] inputManagers;

        /// <summary>
        /// Which player's controller to check input on
        /// </summary>
        private PlayerIndex activePlayer;

        /// <summary>
        /// Has a gamepad been chosen as the active controller?
        /// </summary>
        private bool gamePadChosen;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the InputLibrary class with vibration and defines the primary 
        /// input device
        /// </summary>
        /// <param name="game"></param>
        /// <param name="vibrate"></param>
        public InputLibrary(Game game, bool vibrate, InputDevice primaryInputDevice)
            : this(game)
        {
            // Uses the property so the change event is raised during construction as well.
            VibrateAllowed = vibrate;
            PrimaryInputDevice = primaryInputDevice;
        }

        /// <summary>
        /// Initializes the InputLibrary
        /// </summary>
        /// <param name="game"></param>
        public InputLibrary(Game game)
        {
            InitializeGamePads(game);

            keyInputManager = new KeyboardInputManager(game);
            game.Components.Add(keyInputManager);

            // Command-to-key mappings come from the content asset "InputLibrary"; a command
            // missing from it throws KeyNotFoundException in the Check methods.
            commandDictionary = game.Content.Load<Dictionary<InputCommands, KeyList>>
                ("InputLibrary");
        }

        #endregion
        #region Properties

        /// <summary>
        /// Which player's controller is active
        /// </summary>
        public PlayerIndex ActivePlayer
        {
            get { return activePlayer; }
        }

        /// <summary>
        /// Is the gamepad being used?
        /// </summary>
        public bool IsGamePadChosen
        {
            get { return gamePadChosen; }
        }

        /// <summary>
        /// Determines if the chosen controller is currently connected
        /// Use this in pause screens to see when to close the pause
        /// screen if the gamepad was disconnected for whatever reason
        /// </summary>
        public bool IsActiveControllerConnected
        {
            get 
            {
                if (PrimaryInputDevice == InputDevice.Keyboard)
                    return true;
                else
                {
                    // Reports connected until a pad is chosen, so a pause screen does not close
                    // before selection.
                    if (!gamePadChosen)
                        return true;

                    return GamePad.GetState(activePlayer).IsConnected;
                }
            }
        }

        /// <summary>
        /// Is vibration allowed?
        /// </summary>
        public bool VibrateAllowed
        {
            get { return vibrateAllowed; }
            set { vibrateAllowed = value; }
        }

        /// <summary>
        /// Which input will be prioritized
        /// </summary>
        public InputDevice PrimaryInputDevice
        {
            get { return primaryInputDevice; }
            set
            {
                primaryInputDevice = value;

                // Raised on every assignment, even when the value is unchanged.
                PrimaryInputChanged(new PrimaryInputChange(value));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets which controller is the active player's controller to 
        /// check input on
        /// </summary>
        /// <param name="playerIndex"></param>
        public void SetActiveController(PlayerIndex playerIndex)
        {
            activePlayer = playerIndex;
            gamePadChosen = true;
        }

        /// <summary>
        /// Loops through all of the connected controllers to see
        /// which has been used to choose the active player
        /// </summary>
        /// <returns></returns>
        public bool PollForActiveController()
        {
            // Scans the indices in order, so on a tie the lowest index wins.
            for (int i = 0; i < inputManagers.Length; i++)
            {
                if (inputManagers[i].PollIfActiveController())
                {
                    SetActiveController(inputManagers[i].PlayerIndex);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check to see if a button was released that corresponds 
        /// to the requested input command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public bool CheckForCommandReleased(InputCommands command)
        {
            KeyList keyList = commandDictionary[command];

            // Only the active player's pad is checked, together with the keyboard; either one
            // satisfies the command.
            return CheckGamePadReleased(keyList.GamePadButtons)
                || CheckKeyboardReleased(keyList.KeyboardKeys);                
        }
        /// <summary>
        /// Check to see if a button was released that corresponds 
        /// to the requested input command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public bool CheckForCommandReleased(InputCommands command, InputDevice inputDevice)
        {
            KeyList keyList = commandDictionary[command];

            if (inputDevice == InputDevice.Controller)
            {
                return CheckGamePadReleased(keyList.GamePadButtons);

            }
            else if (inputDevice == InputDevice.Keyboard)
            {
                return  CheckKeyboardReleased(keyList.KeyboardKeys);
            }

            // A device other than Controller or Keyboard always reads as false.
            return false;
        }

        /// <summary>
        /// Check to see if a button was pressed that corresponds 
        /// to the requested input command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public bool CheckForCommandPressed(InputCommands command)
        {
            KeyList keyList = commandDictionary[command];

            return CheckGamePadPressed(keyList.GamePadButtons)
                || CheckKeyboardPressed(keyList.KeyboardKeys);
        }

        /// <summary>
        /// Check to see if a button was pressed that corresponds 
        /// to the requested input command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public bool CheckForCommandPressed(InputCommands command, InputDevice inputDevice)
        {
            KeyList keyList = commandDictionary[command];

            if (inputDevice == InputDevice.Controller)
            {
                return CheckGamePadPressed(keyList.GamePadButtons);
            }
            else if (inputDevice == InputDevice.Keyboard)
            {
                return CheckKeyboardPressed(keyList.KeyboardKeys);
            }

            return false;
        }

        /// <summary>
        /// Check to see if a button is being held down that corresponds to 
        /// the requested input command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public bool CheckIfCommandHeld(InputCommands command)
        {
            KeyList keyList = commandDictionary[command];

            return CheckGamePadHeld(keyList.GamePadButtons)
                || CheckKeyboardHeld(keyList.KeyboardKeys);
        }

        /// <summary>
        /// Check to see if a button is being held down that corresponds to 
        /// the requested input command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public bool CheckIfCommandHeld(InputCommands command, InputDevice inputDevice)
        {
            KeyList keyList = commandDictionary[command];

            if (inputDevice == InputDevice.Controller)
            {
                return CheckGamePadHeld(keyList.GamePadButtons);
            }
            else if (inputDevice == InputDevice.Keyboard)
            {
                return CheckKeyboardHeld(keyList.KeyboardKeys);
            }

            return false;
        }

        /// <summary>
        /// Activate vibration on the gamepad
        /// </summary>
        /// <param name="timeInSeconds"></param>
        /// <param name="motorAmount"></param>
        public void ActivateVibration(float timeInSeconds, float motorAmount)
        {
            ActivateVibration(timeInSeconds, motorAmount, motorAmount);
        }

        /// <summary>
        /// Activate vibration on the gamepad with different settings
        /// for both motors
        /// </summary>
        /// <param name="timeInSeconds"></param>
        /// <param name="leftMotorAmount"></param>
        /// <param name="rightMotorAmount"></param>
        public void ActivateVibration(float timeInSeconds, float leftMotorAmount, float rightMotorAmount)
        {
            // When vibration is disallowed the request is dropped, not queued.
            if (!vibrateAllowed)
                return;

            // activePlayer defaults to PlayerIndex.One before any pad is chosen, so that pad
            // vibrates.
            inputManagers[(int)activePlayer].ActivateVibration(timeInSeconds, leftMotorAmount,
                rightMotorAmount);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Check to see if a button was pressed that corresponds to the requested input command
        /// </summary>
        /// <param name="gamePadButtons"></param>
        /// <returns></returns>
        private bool CheckGamePadPressed(List<Buttons> gamePadButtons)
        {
            for (int i = 0; i < gamePadButtons.Count; i++)
            {
                if (inputManagers[(int)activePlayer].WasButtonPressed(gamePadButtons[i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check to see if a button was released that corresponds to the requested input command
        /// </summary>
        /// <param name="gamePadButtons"></param>
        /// <returns></returns>
        private bool CheckGamePadReleased(List<Buttons> gamePadButtons)
        {
            for (int i = 0; i < gamePadButtons.Count; i++)
            {
                if (inputManagers[(int)activePlayer].WasButtonReleased(gamePadButtons[i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Checks to see if any key was pressed on the keyboard
        /// </summary>
        /// <returns></returns>
        public bool CheckKeyboardPressed()
        {
            // True only on the frame a key went down, not while it is held.
            return keyInputManager.WasKeyPressed();
        }

        /// <summary>
        /// Check to see if a key was pressed that corresponds to the requested input command
        /// </summary>
        /// <param name="keyboardKeys"></param>
        /// <returns></returns>
        private bool CheckKeyboardPressed(List<Keys> keyboardKeys)
        {
            for (int i = 0; i < keyboardKeys.Count; i++)
            {
                if (keyInputManager.WasKeyPressed(keyboardKeys[i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check to see if a key was released that corresponds to the requested input command
        /// </summary>
        /// <param name="keyboardKeys"></param>
        /// <returns></returns>
        private bool CheckKeyboardReleased(List<Keys> keyboardKeys)
        {
            for (int i = 0; i < keyboardKeys.Count; i++)
            {
                if(keyInputManager.WasKeyReleased(keyboardKeys[i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check to see if a gamepad button is being held that corresponds to the requested input command
        /// </summary>
        /// <param name="gamePadButtons"></param>
        /// <returns></returns>
        private bool CheckGamePadHeld(List<Buttons> gamePadButtons)
        {
            for (int i = 0; i < gamePadButtons.Count; i++)
            {
                if (inputManagers[(int)activePlayer].IsButtonHeld(gamePadButtons[i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Check to see if a key is being held that corresponds to the requested input command
        /// </summary>
        /// <param name="keyboardKeys"></param>
        /// <returns></returns>
        private bool CheckKeyboardHeld(List<Keys> keyboardKeys)
        {
            for (int i = 0; i < keyboardKeys.Count; i++)
            {
                if (keyInputManager.IsKeyHeld(keyboardKeys[i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// One manager per PlayerIndex, registered as game components so each updates its own state
        /// every frame.
        /// </summary>
        private void InitializeGamePads(Game game)
        {
            inputManagers = new GamepadInputManager[4];

            for (int i = 0; i < inputManagers.Length; i++)
            {
                GamepadInputManager inputManager = new GamepadInputManager(game);
                inputManager.ChangeIndex((PlayerIndex)i);

                inputManagers[i] = inputManager;

                game.Components.Add(inputManager);
            }
        }

        #endregion
    }
}
