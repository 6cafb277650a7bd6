/*
 * Decides whether the drillship may drill south, west or east, using the neighbouring tiles in a
 * MovementData's LocalArea. No drilling is allowed while the ship is flying or falling. Drilling
 * south also requires the ship to sit within a single tile column, and sideways drilling is
 * refused when the south area reports empty.
 */
using TunnelLords.Map;


namespace TunnelLords.Drillship.Movement
{
    class DrillChecker
    {
        readonly LocalAreaHelper localAreaHelper;

        public DrillChecker(LocalAreaHelper localAreaHelper)
        {
            this.localAreaHelper = localAreaHelper;
        }

        public bool CheckDrillSouth(int pixelOffsetHorizontal, MovementData moveData)
        {
            if (moveData.IsMovingVertically)
            {
                return false;
            }
            // While the hull straddles two columns, no single tile lies below it to drill.
            if (localAreaHelper.SpansTwoTilesHorizontal(pixelOffsetHorizontal))
            {
                return false;
            }
            LocalArea localArea = moveData.LocalArea;
            // A null neighbour counts as not drillable, so only an existing Drillable tile passes.
            if (localArea.South == null ||
                localArea.South.TileType != TunnelLordsData.TileType.Drillable)
            {
                return false;
            }
            return true;
        }

        public bool CheckDrillWest(MovementData moveData)
        {
            // Refused in mid-air, and also when the south area reports empty.
            if (moveData.IsMovingVertically || moveData.LocalArea.IsAreaEmpty(Directions.South))
            {
                return false;
            }
            LocalArea localArea = moveData.LocalArea;
            if (localArea.West == null ||
                localArea.West.TileType != TunnelLordsData.TileType.Drillable)
            {
                return false;
            }
            return true;
        }

        public bool CheckDrillEast(MovementData moveData)
        {
            if (moveData.IsMovingVertically || moveData.LocalArea.IsAreaEmpty(Directions.South))
            {
                return false;
            }
            LocalArea localArea = moveData.LocalArea;
            if (localArea.East == null ||
                localArea.East.TileType != TunnelLordsData.TileType.Drillable)
            {
                return false;
            }
            return true;
        }
    }
}
