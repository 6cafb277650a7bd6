/*
 * Drives the drillship's position each frame. It reads the input direction, chooses between
 * flying, falling, horizontal moves and drilling, and keeps the ship's tile point plus a pixel
 * offset within that tile. Update rebuilds MovementData every frame from the new input and local
 * area, carrying the state and the flying and falling flags forward. Drilling frames go to
 * DrillingManager; other frames go to the two accelerators, MoveValidator and LocalAreaHelper. At
 * the end, LocalAreaHelper turns the offset into a possibly new tile point, which is stored as
 * Location. ResetLocation places the ship at offset (15, 30) in a tile and clears drilling and
 * flight.
 */
using GameUtilities;
using GameUtilities.Input;
using Microsoft.Xna.Framework;
using TunnelLords.Map;

namespace TunnelLords.Drillship.Movement
{
    class DrillshipMoveManager
    {
        private readonly MovementInputManager moveInputManager;
        private readonly DrillingManager drillingManager;
        private readonly LocalAreaHelper localAreaHelper;
        private readonly MoveValidator moveValidator;
        private readonly MagmaHelper magmaHelper;
        private readonly TwoWayAccelerator vertAcceleration;
        private readonly TwoWayAccelerator horizAcceleration;
        /// <summary>
        /// Tile rows numbered below this stop upward flight; see canMakeVerticalMove.
        /// </summary>
        private readonly int minDrillshipMapHeightInTiles;
        /// <summary>
        /// Tile point returned by the last UpdateTilePosition call or set by ResetLocation, exposed
        /// as Location.
        /// </summary>
        private Point newLocation;
        /// <summary>
        /// Offset within the current tile; the code treats 0 and 30 as the edges on both axes.
        /// </summary>
        private Vector2 pixelOffsetFromTile;
        private bool isDead;

        /// <summary>
        /// Replaced every frame by initializeMoveData; only the state and the flying and falling
        /// flags carry over.
        /// </summary>
        private MovementData moveData;

        public DrillshipMoveManager(InputLibrary inputLibrary, LocalAreaHelper localAreaHelper, int trialEndDepth, int minDrillshipMapHeightInTiles)
        {
            this.moveValidator = new MoveValidator(localAreaHelper);
            this.magmaHelper = new MagmaHelper(localAreaHelper);
            this.moveInputManager = new MovementInputManager(inputLibrary);
            this.minDrillshipMapHeightInTiles = minDrillshipMapHeightInTiles;
            this.localAreaHelper = localAreaHelper;
            this.drillingManager = new DrillingManager(localAreaHelper, trialEndDepth);

            this.vertAcceleration = new TwoWayAccelerator(10, -10);
            this.vertAcceleration.MaxSpeed(15, -15);
            this.horizAcceleration = new TwoWayAccelerator(10, -10);
            this.horizAcceleration.MaxSpeed(10, -10);
            this.horizAcceleration.Dampen(40);

            // Starts with no local area until ResetLocation or Update supplies one.
            this.moveData = new MovementData(Directions.Center, null, DrillshipState.FacingRight, false, false);
        }

        public void ResetLocation(LocalArea localArea)
        {
            // X 15 sits midway between the 0 and 30 edges, and Y 30 is the bottom edge, the value
            // completeVerticalMovement snaps to when moving down.
            this.pixelOffsetFromTile = new Vector2(15, 30);
            moveData.ResetLocalArea(localArea);
            moveData.IsFalling = false;
            moveData.IsFlying = false;
            isDead = false;
            
            // Turns any drilling state into the matching facing state, so the ship does not resume
            // a drill at its new place.
            if(moveData.DrillshipState.IsDrillingDown())
            {
                drillingManager.SetStateAfterCompletingDrillingSouth(moveData);
            }
            else if(moveData.DrillshipState == DrillshipState.DrillingRight)
            {
                moveData.DrillshipState = DrillshipState.FacingRight;
            }
            else if(moveData.DrillshipState == DrillshipState.DrillingLeft)
            {
                moveData.DrillshipState = DrillshipState.FacingLeft;
            }

            // Also resets DrillingManager's start tile and marks its drill as complete.
            this.drillingManager.Reset(localArea.Point);
            newLocation = localArea.Point;
        }

        public bool ShowDemoScreen
        {
            get { return this.drillingManager.ShowDemoScreen; }
            set { this.drillingManager.ShowDemoScreen = value; }
        }

        public bool DrillingMagma
        {
            get { return this.drillingManager.DrillingMagma; }
        }

        public Point Location
        {
            get { return newLocation; }
        }

        public Vector2 PixelOffsetFromTile
        {
            get { return pixelOffsetFromTile; }
        }

        public Vector2 Velocity
        {
            // While drilling, X reports DrillSpeed, which updateDrilling sets whatever the drill
            // direction is.
            get { return new Vector2((float) horizAcceleration.CurrentSpeed, (float) vertAcceleration.CurrentSpeed); }
        }

        public Point PixelOffsetFromTileInPoint
        {
            // The cast truncates toward zero, so an offset of 14.9 becomes 14.
            get { return new Point( (int) this.PixelOffsetFromTile.X, (int) this.PixelOffsetFromTile.Y); }
        }

        public DrillshipState DrillshipState
        {
            get { return moveData.DrillshipState; }
        }

        public bool IsDrillshipFalling
        {
            get { return moveData.IsFalling; }
        }

        public bool IsDrillshipFlying
        {
            get { return moveData.IsFlying; }
        }

        public bool IsDrilling
        {
            // Reads false while dead, even if the stored state is a drilling one.
            get { return !this.isDead && moveData.DrillshipState.IsDrilling(); }
        }

        public void SetTrialMode(bool isTrialMode)
        {
            this.drillingManager.TrialMode = isTrialMode;
        }

        public void ResetVelocity()
        {
            this.horizAcceleration.ResetSpeed();
            this.vertAcceleration.ResetSpeed();
        }

        /// <summary>
        /// Order matters. Death handling runs before the move data is rebuilt, so its cleared
        /// flying flag is copied forward, and the tile update runs last on the offset this frame
        /// produced. Its drilling flag uses the state after this frame's update, so a drill that
        /// finished this frame passes false.
        /// </summary>
        public void Update(GameTime gameTime, LocalArea localArea, bool allowMoveInput, bool isDead)
        {
            this.isDead = isDead;

            if(isDead)
            {
                allowMoveInput = false;
                this.setDeadState();
            }

            initializeMoveData(allowMoveInput, localArea);

            if(moveData.DrillshipState.IsDrilling())
            {
                updateDrilling(gameTime, moveData, isDead);
            }
            else
            {
                updateNonDrilling(gameTime, allowMoveInput, moveData);
            }

            newLocation = localAreaHelper.UpdateTilePosition(ref pixelOffsetFromTile, moveData.LocalArea.Point, localArea, moveData.DrillshipState.IsDrilling());
        }

        private void setDeadState()
        {
            // IsDrilling reads false once dead, so the state itself is checked.
            if(moveData.DrillshipState.IsDrilling())
            {            
                // Speed is reset only when death catches the ship mid-drill, where the horizontal
                // speed was being held at DrillSpeed.
                this.vertAcceleration.ResetSpeed();
                this.horizAcceleration.ResetSpeed();
            }

            // Center clears the flying flag, so a dead ship stops rising.
            setIsFlying(Directions.Center);
        }

        private void initializeMoveData(bool allowDrillshipInput, LocalArea localArea)
        {
            Directions direction = moveInputManager.DetermineDirectionInput(allowDrillshipInput);
            DrillshipState drillshipState = moveData.DrillshipState;

            // Only the direction and the local area are new; everything else is copied from the
            // previous frame's data.
            moveData = new MovementData(direction, localArea, drillshipState, moveData.IsFlying, moveData.IsFalling);
        }

        private void updateNonDrilling(GameTime gameTime, bool allowDrillshipInput, MovementData moveData)
        {
            handleDirectionInput(moveData.InputDirection);
            setVerticalState(allowDrillshipInput, moveData);
            
            // When the ship is not moving vertically, its vertical speed is reset, so the next
            // climb or fall starts from a reset speed.
            if(moveData.IsMovingVertically)
            {
                updateVerticalMovement(gameTime, moveData.LocalArea);
            }
            else
            {
                vertAcceleration.ResetSpeed();
            }

            // handleDirectionInput may have just started a drill; in that case this frame skips
            // the horizontal move.
            if(!moveData.DrillshipState.IsDrilling())
            {
                updateMovingHoriz(gameTime, moveData.LocalArea);
            }
        }

        /// <summary>
        /// Diagonal upward input moves sideways here, and setIsFlying handles its upward part.
        /// North and Center only stop a horizontal move, leaving facing and drilling states as they
        /// are.
        /// </summary>
        private void handleDirectionInput(Directions inputDirection)
        {
            switch(inputDirection)
            {
                case Directions.West:
                    this.attemptMoveWest(moveData);
                    break;
                case Directions.East:
                    this.attemptMoveEast(moveData);
                    break;
                case Directions.North:
                    this.resetDrillshipState();
                    break;
                case Directions.NorthEast:
                    this.attemptMoveEast(moveData);
                    break;
                case Directions.NorthWest:
                    this.attemptMoveWest(moveData);
                    break;
                case Directions.South:
                    // Drilling down needs the horizontal speed to be exactly zero; otherwise the
                    // ship only stops its horizontal move.
                    if(horizAcceleration.CurrentSpeed == 0.0)
                        drillingManager.AttemptDrillSouth(this.PixelOffsetFromTileInPoint.X, moveData);
                    else
                        resetDrillshipState();
                    break;
                case Directions.Center:
                    resetDrillshipState();
                    break;
            }
        }

        private void updateDrilling(GameTime gameTime, MovementData movementData, bool isDead)
        {
            // A dead ship keeps its offset frozen mid-drill.
            if(isDead)
                return;

            horizAcceleration.CurrentSpeed = drillingManager.DrillSpeed;
            pixelOffsetFromTile = drillingManager.Update(gameTime, PixelOffsetFromTile, movementData);
        }

        private void updateVerticalMovement(GameTime gameTime, LocalArea localArea)
        {
            if(moveData.IsFlying)
            {
                // Flying accelerates toward negative Y, which is upward since the bottom edge is
                // 30; falling accelerates toward positive Y.
                vertAcceleration.Update(gameTime, NumberSign.Negative);
            }
            else if(moveData.IsFalling)
            {
                vertAcceleration.Update(gameTime, NumberSign.Positive);
            }

            // The cast drops the fraction, so a speed of 0.6 moves nothing this frame and a speed
            // of 1.8 moves one pixel.
            this.pixelOffsetFromTile.Y += (int) vertAcceleration.CurrentSpeed;
            // A blocked move snaps the offset to an edge and resets the vertical speed.
            if(!this.canMakeVerticalMove(localArea, moveData.IsFlying))
            {
                this.completeVerticalMovement();
            }
        }

        private bool canMakeVerticalMove(LocalArea localArea, bool isFlying)
        {
            // For example, with minDrillshipMapHeightInTiles at 2, a flying ship on row 1 is
            // stopped whatever the terrain.
            if(isFlying && moveData.LocalArea.Point.Y < minDrillshipMapHeightInTiles)
                return false;

            return localAreaHelper.CanMoveVertical(localArea, this.PixelOffsetFromTileInPoint);
        }

        private void completeVerticalMovement()
        {
            // Moving down snaps to the bottom edge at 30; moving up or standing still snaps to 0.
            if( vertAcceleration.CurrentSpeed > 0.0)
            {
                pixelOffsetFromTile.Y = 30;
            }
            else
            {
                pixelOffsetFromTile.Y = 0;
            }

            vertAcceleration.ResetSpeed();
        }

        private void updateMovingHoriz(GameTime gameTime, LocalArea localArea)
        {
            // Facing states, and any other state, dampen the horizontal speed instead of
            // accelerating it.
            NumberSign numberSign = NumberSign.Dampen;

            if(moveData.DrillshipState == DrillshipState.MovingLeft)
            {
                numberSign = NumberSign.Negative;
            }
            else if(moveData.DrillshipState == DrillshipState.MovingRight)
            {
                numberSign = NumberSign.Positive;
            }

            horizAcceleration.Update(gameTime, numberSign);

            bool isEndOfArea;
            // MoveValidator returns the X offset to use and reports through isEndOfArea when the
            // move reaches the end of the area, which clears the horizontal speed.
            pixelOffsetFromTile.X = moveValidator.MoveHoriz(localArea, this.PixelOffsetFromTile.X, this.PixelOffsetFromTile.X + (float) horizAcceleration.CurrentSpeed, this.PixelOffsetFromTile.Y, out isEndOfArea);

            if(isEndOfArea)
            {
                this.horizAcceleration.ResetSpeed();
            }
        }

        private void attemptMoveWest(MovementData moveData)
        {
            // Facing left is set first, so a ship that can neither move nor drill still ends up
            // facing left.
            moveData.DrillshipState = DrillshipState.FacingLeft;

            // The target X is the current offset plus the speed, minus one pixel, probing just
            // beyond where this frame's move would reach. A drill is tried only when the move is
            // refused.
            if(localAreaHelper.CanMoveWest(moveData.LocalArea, this.PixelOffsetFromTile.X, this.PixelOffsetFromTile.X + (float) horizAcceleration.CurrentSpeed - 1, this.PixelOffsetFromTile.Y))
            {
                moveData.DrillshipState = DrillshipState.MovingLeft;
            }
            else
            {
                drillingManager.AttemptDrillWest(moveData);
            }
        }

        private void attemptMoveEast(MovementData moveData)
        {
            moveData.DrillshipState = DrillshipState.FacingRight;

            // Mirror of attemptMoveWest, probing one pixel to the right.
            if(localAreaHelper.CanMoveEast(moveData.LocalArea, this.PixelOffsetFromTile.X, this.PixelOffsetFromTile.X + (float) horizAcceleration.CurrentSpeed + 1, this.PixelOffsetFromTile.Y))
            {
                moveData.DrillshipState = DrillshipState.MovingRight;
            }
            else
            {
                drillingManager.AttemptDrillEast(moveData);
            }
        }

        private void setVerticalState(bool allowDrillshipInput, MovementData moveData)
        {
            // Flying is cleared every frame and set again only while input is allowed and an
            // upward direction is held.
            moveData.IsFlying = false;

            if(allowDrillshipInput)
            {
                setIsFlying(moveData.InputDirection);
            }

            // Falling is decided after flying, from the current offset.
            localAreaHelper.SetIsFalling(moveData, this.PixelOffsetFromTile);
        }

        private void setIsFlying(Directions inputDirection)
        {
            // Updates the frame's current move data.
            switch(inputDirection)
            {
                case Directions.North:
                case Directions.NorthEast:
                case Directions.NorthWest:
                    // Upward input makes the ship fly unless it is drilling.
                    moveData.IsFlying = !moveData.DrillshipState.IsDrilling();
                    break;
                default:
                    moveData.IsFlying = false;
                    break;
            }
        }

        private void resetDrillshipState()
        {
            // Only the moving states change, each to its facing state; facing and drilling states
            // are left unchanged.
            switch(moveData.DrillshipState)
            {
                case DrillshipState.MovingLeft:
                    moveData.DrillshipState = DrillshipState.FacingLeft;
                    break;
                case DrillshipState.MovingRight:
                    moveData.DrillshipState = DrillshipState.FacingRight;
                    break;
            }
        }
    }
}
