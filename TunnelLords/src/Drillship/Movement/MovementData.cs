using TunnelLords.Map;


namespace TunnelLords.Drillship.Movement
{
    /// <summary>
    /// This class keeps track of all the values related to the drillship's movement.
    /// Includes neighbors.
    /// </summary>
    class MovementData
    {
        public MovementData(Directions directionInput, LocalArea localArea, DrillshipState drillshipState,
            bool isFlying, bool isFalling)
        {
            DrillshipState = drillshipState;
            InputDirection = directionInput;
            // The demo flag starts off and can only be switched on through ActivateDemoScreen.
            ShowDemoScreen = false;
            LocalArea = localArea;
            IsFlying = isFlying;
            IsFalling = isFalling;
        }

        public bool IsMovingVertically
        {
            get
            {
                return IsFalling || IsFlying;
            }
        }

        /// <summary>
        /// Replaces the neighbour tiles after a move while keeping the input and state.
        /// </summary>
        public void ResetLocalArea(LocalArea localArea)
        {
            LocalArea = localArea;
        }

        public Directions InputDirection { get; private set; }
        public bool ShowDemoScreen { get; private set; }
        public LocalArea LocalArea { get; private set; }
        public DrillshipState DrillshipState { get; set; }
        public bool IsFlying { get; set; }
        public bool IsFalling { get; set; }

        /// <summary>
        /// Show the demo page the next time the drillship state is Parked.
        /// </summary>
        public void ActivateDemoScreen()
        {
            ShowDemoScreen = true;
        }
    }
}
