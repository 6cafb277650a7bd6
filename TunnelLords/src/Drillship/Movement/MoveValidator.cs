/*
 * Checks a requested horizontal pixel offset against the neighbouring tiles and returns the offset
 * the ship may actually take, together with a collision flag. Direction comes from comparing the
 * old and requested offsets. A move that stays within the current tiles, or enters a neighbour
 * that allows it, is granted unchanged; otherwise a fixed offset is returned and the flag is set.
 */
using TunnelLords.Map;
using Microsoft.Xna.Framework;


namespace TunnelLords.Drillship.Movement
{
    class MoveValidator
    {
        readonly LocalAreaHelper localAreaHelper;

        public MoveValidator(LocalAreaHelper localAreaHelper)
        {
            this.localAreaHelper = localAreaHelper;
        }

        public float MoveHoriz(LocalArea localArea, float oldXPixelOffset, float requestedXPixelOffset, float yPixelOffset,
            out bool didCollisionOccur)
        {
            // Equal offsets are not a west move, so a zero-length request goes through MoveEast.
            if (isMovingWest(oldXPixelOffset, requestedXPixelOffset))
            {
                return MoveWest(localArea, oldXPixelOffset, requestedXPixelOffset, yPixelOffset,
                    out didCollisionOccur);
            }
            else// if moving east
            {
                return MoveEast(localArea, oldXPixelOffset, requestedXPixelOffset, yPixelOffset,
                    out didCollisionOccur);
            }
        }

        #region HorizontalMoveValidation

        float MoveWest(LocalArea localArea, float oldXPixelOffset, float requestedXPixelOffset, float yPixelOffset,
            out bool didCollisionOccur)
        {
            // Tested first, so a move that stays inside the current tiles skips the neighbour
            // test.
            if (localAreaHelper.WestMoveRemainsInCurrentTiles(requestedXPixelOffset))
            {
                didCollisionOccur = false;
                return requestedXPixelOffset;
            }
            if (localAreaHelper.CanMoveIntoTileWest(localArea, yPixelOffset))
            {
                didCollisionOccur = false;
                return requestedXPixelOffset;
            }
            didCollisionOccur = true;
            // A blocked west move returns 0 in place of the request; for example, old 4 and
            // requested -2 yield 0 with a collision.
            return 0;
        }

        float MoveEast(LocalArea localArea, float oldXPixelOffset, float requestedXPixelOffset, float yPixelOffset,
            out bool didCollisionOccur)
        {
            if (localAreaHelper.EastMoveRemainsInCurrentTiles(requestedXPixelOffset))
            {
                didCollisionOccur = false;
                return requestedXPixelOffset;
            }
            if (localAreaHelper.CanMoveIntoTileEast(localArea, yPixelOffset))
            {
                didCollisionOccur = false;
                return requestedXPixelOffset;
            }
            didCollisionOccur = true;
            // A blocked east move returns 30 in place of the request.
            return 30;
        }

        bool isMovingWest(float oldXPixelOffset, float newXPixelOffset)
        {
            return newXPixelOffset < oldXPixelOffset;
        }

        #endregion
    }
}
