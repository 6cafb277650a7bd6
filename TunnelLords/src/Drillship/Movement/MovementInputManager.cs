/*
 * Turns held input commands into one direction per call, or Center when input is disallowed or
 * nothing is held. Left takes priority over right, and horizontal input over vertical. Holding up
 * together with left or right gives NorthWest or NorthEast, while down held with a side key is
 * ignored.
 */
using GameUtilities.Input;
using TunnelLords.Map;


namespace TunnelLords.Drillship.Movement
{
    /// <summary>
    /// Determines next direction based on available input.
    /// </summary>
    class MovementInputManager
    {
        readonly InputLibrary inputLibrary;

        public MovementInputManager(InputLibrary inputLibrary)
        {
            this.inputLibrary = inputLibrary;
        }

        public Directions DetermineDirectionInput(bool allowInput)
        {
            if (!allowInput)
            {
                // Returning Center here means nothing else in this method reads input while input
                // is disallowed.
                return Directions.Center;
            }
            //Does not allow diagonal corner drilling. Checks horizontal inputs before vertical inputs.
            if (inputLibrary.CheckIfCommandHeld(InputCommands.MoveLeft))
            {
                return reviewMoveWest();
            }
            else if (inputLibrary.CheckIfCommandHeld(InputCommands.MoveRight))
            {
                return reviewMoveEast();

            }
            else if (inputLibrary.CheckIfCommandHeld(InputCommands.MoveUp))
            {
                return Directions.North;
            }
            else if (inputLibrary.CheckIfCommandHeld(InputCommands.MoveDown))
            {
                return Directions.South;
            }
            return Directions.Center;
        }

        Directions reviewMoveWest()
        {
            // Up plus left becomes a diagonal; down plus left stays West.
            if (inputLibrary.CheckIfCommandHeld(InputCommands.MoveUp))
            {
                return Directions.NorthWest;
            }
            return Directions.West;
        }

        Directions reviewMoveEast()
        {
            if (inputLibrary.CheckIfCommandHeld(InputCommands.MoveUp))
            {
                return Directions.NorthEast;
            }
            return Directions.East;
        }
    }
}
