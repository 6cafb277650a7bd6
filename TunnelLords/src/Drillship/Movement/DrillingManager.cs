/*
 * Moves the drillship's pixel offset through a tile while it drills west, east or down, and
 * decides when a drill starts and when it ends. DrillshipMoveManager calls an Attempt method to
 * start a drill, which asks DrillChecker and records the start tile, then calls Update each frame
 * to advance the offset by DrillSpeed. A drill ends once the tile point has moved past the start
 * tile and the offset reaches the far edge. It then chains into the next tile while the same
 * direction is held and the tile can be drilled, or settles into a facing or moving state. In
 * trial mode, drilling down to the trial end depth is refused and ShowDemoScreen is raised.
 */
using Microsoft.Xna.Framework;
using TunnelLords.Map;

namespace TunnelLords.Drillship.Movement
{
    class DrillingManager
    {
        private readonly DrillChecker drillChecker;
        /// <summary>
        /// Pixels added to the offset per Update call; gameTime is not used, so drilling speed
        /// follows the frame rate.
        /// </summary>
        private readonly float drillSpeed = 1.0f;
        private readonly int trialEndDepth;
        /// <summary>
        /// Tile where the current drill began; the completion checks compare the current tile point
        /// against it.
        /// </summary>
        private Point startLocation;
        /// <summary>
        /// Set by Reset and by each completion, cleared by startDrilling.
        /// </summary>
        private bool isCompleteDrilling;
        private bool drillingMagma;

        public DrillingManager(LocalAreaHelper localAreaHelper, int trialEndDepth)
        {
            this.trialEndDepth = trialEndDepth;
            this.drillChecker = new DrillChecker(localAreaHelper);
        }

        public bool TrialMode { get; set; }
        public bool ShowDemoScreen { get; set; }

        public bool DrillingMagma
        {
            get { return drillingMagma; }
        }

        public bool IsCompleteDrilling
        {
            get { return isCompleteDrilling; }
        }

        public float DrillSpeed
        {
            get { return drillSpeed; }
        }

        /// <summary>
        /// Marks any drill as finished, so a relocated ship starts idle at the given tile.
        /// </summary>
        public void Reset(Point startLocation)
        {
            this.startLocation = startLocation;
            this.isCompleteDrilling = true;
            this.drillingMagma = false;
        }

        /// <summary>
        /// Only drilling states advance the offset; any other state gets its offset back unchanged.
        /// The caller stores the result and passes it in again on the next frame.
        /// </summary>
        public Vector2 Update(GameTime gameTime, Vector2 pixelOffsetFromTile, MovementData moveData)
        {
            switch(moveData.DrillshipState)
            {
                case DrillshipState.DrillingLeft:
                    return updateDrillingWest(pixelOffsetFromTile, moveData);
                case DrillshipState.DrillingRight:
                    return updateDrillingEast(pixelOffsetFromTile, moveData);
            }

            if(moveData.DrillshipState.IsDrillingDown())
            {
                return updateDrillingSouth(pixelOffsetFromTile, moveData);
            }

            return pixelOffsetFromTile;
        }

        public void AttemptDrillWest(MovementData moveData)
        {
            if(drillChecker.CheckDrillWest(moveData))
            {
                startDrilling(moveData);
                moveData.DrillshipState = DrillshipState.DrillingLeft;
            }
        }

        public void AttemptDrillEast(MovementData moveData)
        {
            if(drillChecker.CheckDrillEast(moveData))
            {
                startDrilling(moveData);
                moveData.DrillshipState = DrillshipState.DrillingRight;
            }
        }

        /// <summary>
        /// Returns true only when a drill actually starts; a refusal by DrillChecker or by the
        /// trial check returns false and leaves the state as it was.
        /// </summary>
        public bool AttemptDrillSouth(int pixelOffsetFromTileX, MovementData moveData)
        {
            if(drillChecker.CheckDrillSouth(pixelOffsetFromTileX, moveData))
            {
                if(checkForTrialEnd(moveData))
                    return false;

                startDrilling(moveData);
                setStateWhenStartingDrillSouth(moveData);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks one row below the ship: with trialEndDepth 50, a ship on row 49 is stopped and
        /// ShowDemoScreen is set. The flag stays set until a caller clears it through the public
        /// setter.
        /// </summary>
        private bool checkForTrialEnd(MovementData moveData)
        {
            if(this.TrialMode && moveData.LocalArea.Point.Y + 1 == trialEndDepth)
            {
                ShowDemoScreen = true;
                return true;
            }

            return false;
        }

        private Vector2 updateDrillingWest(Vector2 pixelOffsetFromTile, MovementData moveData)
        {
            pixelOffsetFromTile.X -= this.drillSpeed;

            // Both conditions are needed: the tile point must be left of the start tile, which
            // only happens after the caller's UpdateTilePosition moves the ship into the next
            // tile, and the offset must reach the left edge at 0.
            if(moveData.LocalArea.Point.X < this.startLocation.X && pixelOffsetFromTile.X <= 0)
            {
                this.completeDrillingWest(moveData);
            }

            return pixelOffsetFromTile;
        }

        private Vector2 updateDrillingEast(Vector2 pixelOffsetFromTile, MovementData moveData)
        {
            pixelOffsetFromTile.X += this.drillSpeed;

            // Mirror of the west case: the ship must be in a tile east of the start tile with an
            // offset of 30 or more.
            if(moveData.LocalArea.Point.X > this.startLocation.X && pixelOffsetFromTile.X >= 30)
            {
                this.completeDrillingEast(moveData);
            }

            return pixelOffsetFromTile;
        }

        private Vector2 updateDrillingSouth(Vector2 pixelOffsetFromTile, MovementData moveData)
        {
            pixelOffsetFromTile.Y += this.drillSpeed;

            // Finishes once the ship is in a lower row than the one it started in and the Y offset
            // has reached 30.
            if(moveData.LocalArea.Point.Y > this.startLocation.Y && pixelOffsetFromTile.Y >= 30)
            {
                this.completeDrillingSouth((int) pixelOffsetFromTile.X, moveData);
            }

            return pixelOffsetFromTile;
        }

        private void startDrilling(MovementData moveData)
        {
            this.startLocation = moveData.LocalArea.Point;
            this.isCompleteDrilling = false;
            // Magma is judged from the tile in the input direction, so DrillingMagma describes the
            // tile being entered.
            drillingMagma = moveData.LocalArea.DoesTileContainMagma(moveData.InputDirection);
        }

        private void completeDrillingEast(MovementData moveData)
        {
            this.isCompleteDrilling = true;
            this.drillingMagma = false;

            // Holding East with a drillable tile ahead chains straight into the next drill, with
            // no frame spent in a facing state.
            if(moveData.InputDirection == Directions.East && drillChecker.CheckDrillEast(moveData))
            {
                startDrilling(moveData);
                moveData.DrillshipState = DrillshipState.DrillingRight;
            }
            else
            {
                // Otherwise the ship faces right, and keeps moving right if the tile to the east
                // is empty.
                moveData.DrillshipState = DrillshipState.FacingRight;

                if(moveData.LocalArea.IsAreaEmpty(Directions.East))
                {
                    moveData.DrillshipState = DrillshipState.MovingRight;
                }
            }
        }

        private void completeDrillingWest(MovementData moveData)
        {
            this.isCompleteDrilling = true;
            this.drillingMagma = false;

            // Same rules as completeDrillingEast, mirrored to the west.
            if(moveData.InputDirection == Directions.West && drillChecker.CheckDrillWest(moveData))
            {
                startDrilling(moveData);
                moveData.DrillshipState = DrillshipState.DrillingLeft;
            }
            else
            {
                moveData.DrillshipState = DrillshipState.FacingLeft;

                if(moveData.LocalArea.IsAreaEmpty(Directions.West))
                {
                    moveData.DrillshipState = DrillshipState.MovingLeft;
                }
            }
        }

        private void completeDrillingSouth(int pixelOffsetFromTileX, MovementData moveData)
        {
            this.isCompleteDrilling = true;
            this.drillingMagma = false;

            // Chaining reuses AttemptDrillSouth, so a chained drill can also hit the trial end.
            // The state is still a drilling-down one here, and setStateWhenStartingDrillSouth
            // leaves it unchanged, so the ship keeps its facing side.
            if(moveData.InputDirection == Directions.South && this.AttemptDrillSouth(pixelOffsetFromTileX, moveData))
            {
                return;
            }

            this.SetStateAfterCompletingDrillingSouth(moveData);
        }

        /// <summary>
        /// Converts only the two facing states; any other state is left unchanged.
        /// </summary>
        private void setStateWhenStartingDrillSouth(MovementData moveData)
        {
            if(moveData.DrillshipState == DrillshipState.FacingLeft)
            {
                moveData.DrillshipState = DrillshipState.DrillingDownFacingLeft;
            }
            else if(moveData.DrillshipState == DrillshipState.FacingRight)
            {
                moveData.DrillshipState = DrillshipState.DrillingDownFacingRight;
            }
        }

        /// <summary>
        /// Public because DrillshipMoveManager also calls it when relocating the ship; states that
        /// are not drilling down are left unchanged.
        /// </summary>
        public void SetStateAfterCompletingDrillingSouth(MovementData moveData)
        {
            if(moveData.DrillshipState == DrillshipState.DrillingDownFacingRight)
            {
                moveData.DrillshipState = DrillshipState.FacingRight;
            }
            else if(moveData.DrillshipState == DrillshipState.DrillingDownFacingLeft)
            {
                moveData.DrillshipState = DrillshipState.FacingLeft;
            }
        }
    }
}
