/*
 * Turns one gamepad's raw state into per-frame pressed, released and held queries, and runs timed
 * vibration. Each Update moves the current button and thumbstick snapshots into the last ones and
 * reads new ones, so every query compares two consecutive Updates and is only meaningful after
 * Update has run. GetThumbstickDirection reduces each stick to one of four directions or none. A
 * Timer measures the vibration, and Update turns the motors off once it runs out. The index set by
 * ChangeIndex picks which controller is read and vibrated.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Buttons = Microsoft.Xna.Framework.Input.Buttons;
using GamePad = Microsoft.Xna.Framework.Input.GamePad;

namespace GameUtilities.Input
{
    internal class GamepadInputManager : GameComponent
    {
        #region Fields
        
        /// <summary>
        /// Minimum length of the stick vector for a thumbstick to count as pointing anywhere.
        /// </summary>
        private const float Deadzone = .8f;

        /// <summary>
        /// Fraction of the stick's length by which |x| and |y| must differ. Positions closer to a
        /// diagonal than this read as no direction.
        /// </summary>
        private const float DiagonalAvoidance = .2f;

        /// <summary>
        /// A WaitTime of 0 marks that no vibration is pending. So a vibration started with a time
        /// of 0 is never stopped by Update.
        /// </summary>
        private readonly Timer vibrationTimer = new Timer();

        /// <summary>
        /// Direction each stick pointed on this Update and the one before, as computed by
        /// GetThumbstickDirection.
        /// </summary>
        private ThumbstickState currentLeftThumbstick;
        private ThumbstickState lastLeftThumbstick;
        private ThumbstickState currentRightThumbstick;
        private ThumbstickState lastRightThumbstick;

        /// <summary>
        /// Raw pad snapshots for this Update and the previous one.
        /// </summary>
        private GamePadState currentGamePad;
        private GamePadState lastGamePad;

        private PlayerIndex index;
        #endregion
        #region Constructors

        public GamepadInputManager(Game game)
            : base(game)
        { }

        #endregion
        #region Properties

        public PlayerIndex PlayerIndex
        {
            get { return index; }
        }

        #endregion
        #region Methods

        public void ChangeIndex(PlayerIndex index)
        {
            // A vibration still running on the old controller is stopped here, since Update will
            // only send a stop to the new one.
            if (vibrationTimer.WaitTime != 0)
            {
                GamePad.SetVibration(this.index, 0f, 0f);
            }
            this.index = index;

            // Clearing WaitTime marks that nothing is pending, so Update won't send a stop to the
            // new controller.
            vibrationTimer.WaitTime = 0;
        }

        public override void Update(GameTime gameTime)
        {
            //cache state
            lastGamePad = currentGamePad;
            lastLeftThumbstick = currentLeftThumbstick;
            lastRightThumbstick = currentRightThumbstick;

            //get new gampead info
            if (GamePad.GetState(index).IsConnected)
            {
                // When the pad is disconnected, the current snapshots are left as they were, so
                // current equals last. No press or release is then reported, while buttons down
                // before the disconnect keep reading as held. GamePadDeadZone.None gives raw stick
                // values, since the radial Deadzone is applied in GetThumbstickDirection.
                currentGamePad = GamePad.GetState(index, GamePadDeadZone.None);
                currentLeftThumbstick = GetThumbstickDirection(currentGamePad.ThumbSticks.Left);
                currentRightThumbstick = GetThumbstickDirection(currentGamePad.ThumbSticks.Right);
            }

            //update timer that keeps track of vibrating gamepad
            vibrationTimer.Update(gameTime);

            // Setting WaitTime to 0 resets the timer, and the next Update completes it at once.
            // The WaitTime check keeps the stop from being sent again every frame.
            if (vibrationTimer.IsComplete && vibrationTimer.WaitTime != 0)
            {
                GamePad.SetVibration(PlayerIndex, 0f, 0f);
                vibrationTimer.WaitTime = 0f;
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// True when this controller is connected and Start or A went down on this Update.
        /// InputLibrary uses this to let a player claim the active controller.
        /// </summary>
        public bool PollIfActiveController()
        {
            if (GamePad.GetState(index).IsConnected)
            {
                if (WasButtonPressed(Buttons.Start) || WasButtonPressed(Buttons.A))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Down now and up in the previous snapshot, so this is true for exactly one Update per
        /// press.
        /// </summary>
        public bool WasButtonPressed(Buttons button)
        {
            return (currentGamePad.IsButtonDown(button) 
                && lastGamePad.IsButtonUp(button));
        }

        /// <summary>
        /// Up now and down in the previous snapshot, so this is true for one Update after the
        /// button is let go.
        /// </summary>
        public bool WasButtonReleased(Buttons button)
        {
            return (currentGamePad.IsButtonUp(button)
                && lastGamePad.IsButtonDown(button));
        }

        /// <summary>
        /// Down in both snapshots, so this is false on the first frame of a press, when
        /// WasButtonPressed is true.
        /// </summary>
        public bool IsButtonHeld(Buttons button)
        {
            return (currentGamePad.IsButtonDown(button)
                && lastGamePad.IsButtonDown(button));
        }

        public void ActivateVibration(float timeInSeconds, float motorAmount)
        {
            ActivateVibration(timeInSeconds, motorAmount, motorAmount);
        }

        /// <summary>
        /// Setting WaitTime resets the elapsed time, so a new call replaces the remaining time of
        /// any running vibration and applies the new motor strengths immediately.
        /// </summary>
        public void ActivateVibration(float timeInSeconds, float leftMotorAmount, float rightMotorAmount)
        {
            vibrationTimer.WaitTime = timeInSeconds;

            GamePad.SetVibration(PlayerIndex, leftMotorAmount, rightMotorAmount);
        }

        /// <summary>
        /// True when button is any of the eight thumbstick direction values of either stick.
        /// </summary>
        private bool ThumbstickButton(Buttons button)
        {
            return LeftThumbstickButton(button)
                || RightThumbstickButton(button);
        }

        private bool LeftThumbstickButton(Buttons button)
        {
            return button == Buttons.LeftThumbstickUp
                || button == Buttons.LeftThumbstickDown
                || button == Buttons.LeftThumbstickLeft
                || button == Buttons.LeftThumbstickRight;
        }

        private bool RightThumbstickButton(Buttons button)
        {
            return button == Buttons.RightThumbstickUp
                || button == Buttons.RightThumbstickDown
                || button == Buttons.RightThumbstickLeft
                || button == Buttons.RightThumbstickRight;
        }

        /// <summary>
        /// Checks the left stick first, then the right. Since ThumbstickDirectionDown ignores which
        /// stick a button names, a move in the named direction on either stick counts.
        /// </summary>
        private bool ThumbstickDirectionPressed(Buttons button)
        {
            var buttonPressed = (ThumbstickDirectionDown(button, currentLeftThumbstick) 
                && !ThumbstickDirectionDown(button, lastLeftThumbstick));

            if (!buttonPressed)
            {
                buttonPressed = (ThumbstickDirectionDown(button, currentRightThumbstick) 
                    && !ThumbstickDirectionDown(button, lastRightThumbstick));
            }

            return buttonPressed;
        }

        private bool ThumbstickDirectionReleased(Buttons button)
        {
            var buttonReleased = (!ThumbstickDirectionDown(button, currentLeftThumbstick)
                && ThumbstickDirectionDown(button, lastLeftThumbstick));

            if (!buttonReleased)
            {
                buttonReleased = (!ThumbstickDirectionDown(button, currentRightThumbstick) 
                    && ThumbstickDirectionDown(button, lastRightThumbstick));
            }

            return buttonReleased;
        }

        private bool ThumbstickDirectionHeld(Buttons button)
        {
            var buttonHeld = (ThumbstickDirectionDown(button, currentLeftThumbstick) 
                && ThumbstickDirectionDown(button, lastLeftThumbstick));

            if (!buttonHeld)
            {
                buttonHeld = (ThumbstickDirectionDown(button, currentRightThumbstick) 
                    && ThumbstickDirectionDown(button, lastRightThumbstick));
            }

            return buttonHeld;
        }

        /// <summary>
        /// Compares the direction named by a thumbstick button with the given state. Any button
        /// that is not a thumbstick direction returns false.
        /// </summary>
        private bool ThumbstickDirectionDown(Buttons button, ThumbstickState thumbStickState)
        {
            switch (button)
            {
                case Buttons.LeftThumbstickDown:
                    return thumbStickState == ThumbstickState.Down;
                case Buttons.LeftThumbstickLeft:
                    return thumbStickState == ThumbstickState.Left;
                case Buttons.LeftThumbstickRight:
                    return thumbStickState == ThumbstickState.Right;
                case Buttons.LeftThumbstickUp:
                    return thumbStickState == ThumbstickState.Up;
                case Buttons.RightThumbstickDown:
                    return thumbStickState == ThumbstickState.Down;
                case Buttons.RightThumbstickLeft:
                    return thumbStickState == ThumbstickState.Left;
                case Buttons.RightThumbstickRight:
                    return thumbStickState == ThumbstickState.Right;
                case Buttons.RightThumbstickUp:
                    return thumbStickState == ThumbstickState.Up;
            }

            return false;
        }

        /// <summary>
        /// For example, (0.9, 0.1) has length about 0.906, which passes the deadzone. Then |0.9 -
        /// 0.1| = 0.8 is at least 0.181, and x dominates and is positive, giving Right. For (0.6,
        /// 0.6), the length 0.85 passes, but the difference 0 is under 0.17, giving None.
        /// </summary>
        private ThumbstickState GetThumbstickDirection(Vector2 thumbstickPos)
        {
            float thumbstickStrength = thumbstickPos.Length();
            if (thumbstickStrength < Deadzone)
                return ThumbstickState.None;

            var absX = Math.Abs(thumbstickPos.X);
            var absY = Math.Abs(thumbstickPos.Y);

            if (Math.Abs(absX - absY) < thumbstickStrength * DiagonalAvoidance)
                return ThumbstickState.None;

            // Equal |x| and |y| never get here, because the diagonal check has already returned
            // None. So the else branch always means y dominates.
            if (absX > absY)
            {
                if (thumbstickPos.X > 0)
                {
                    return ThumbstickState.Right;
                }

                return ThumbstickState.Left;
            }
            else
            {
                // The stick's Y axis is positive when pushed up, so positive Y maps to Up.
                if (thumbstickPos.Y > 0)
                {
                    return ThumbstickState.Up;
                }

                return ThumbstickState.Down;
            }
        }

        #endregion
        #region Nested Classes

        /// <summary>
        /// None covers both the deadzone and near-diagonal positions.
        /// </summary>
        private enum ThumbstickState
        {
            None,
            Up,
            Down,
            Left,
            Right
        }

        #endregion
    }
}
