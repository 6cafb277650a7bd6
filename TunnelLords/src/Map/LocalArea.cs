/*
 * Describes the eight tiles around a map cell plus the cell itself, and answers questions about
 * which of them are empty or hold magma. getTile maps each Directions value to its field, and the
 * emptiness checks build on it. A null neighbour is never treated as empty.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;

namespace TunnelLords.Map
{
    public class LocalArea
    {
        /// <summary>
        /// Point and Index are stored alongside the tiles. None of the methods here read them.
        /// </summary>
        public Point Point;
        public int Index;
        public Tile Center;
        public Tile North;
        public Tile South;
        public Tile East;
        public Tile West;
        public Tile NorthEast;
        public Tile NorthWest;
        public Tile SouthEast;
        public Tile SouthWest;

        /// <summary>
        /// Only these four orthogonal directions are examined by OnlyListedAdjacentAreasEmpty, so
        /// diagonal neighbours never affect its result.
        /// </summary>
        private Directions[] validAdjacentLocations = new Directions[4] { Directions.South, Directions.West, Directions.East, Directions.North };

        /// <summary>
        /// Returns true only when the empty orthogonal neighbours match the listed ones exactly.
        /// For example, if South and West are empty, (South, West) gives true, while (South) gives
        /// false because West is empty but unlisted. With no arguments, it is true only when none
        /// of the four is empty. Listed diagonals are ignored.
        /// </summary>
        public bool OnlyListedAdjacentAreasEmpty(params Directions[] emptyLocations)
        {
            foreach (Directions adjacentLocation in validAdjacentLocations)
            {
                bool empty = isAreaEmpty(adjacentLocation);
                bool inList = emptyLocations.Contains(adjacentLocation);

                if ((inList) && (!empty))
                {
                    return false;
                }

                if ((!inList) && (empty))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns true when every listed direction is empty, so calling it with no arguments gives
        /// true. Unlike OnlyListedAdjacentAreasEmpty, it accepts diagonals and Center.
        /// </summary>
        public bool IsAreaEmpty(params Directions[] emptyLocations)
        {
            foreach (Directions emptyLocation in emptyLocations)
            {
                if (!isAreaEmpty(emptyLocation))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The tile in that direction must be non-null, since its Name is read directly. The check
        /// is a case-sensitive substring match on the tile name.
        /// </summary>
        public bool DoesTileContainMagma(Directions direction)
        {
            return getTile(direction).Name.Contains("Magma");
        }

        /// <summary>
        /// Any Directions value outside the nine handled cases throws ArgumentException.
        /// </summary>
        public Tile getTile(Directions direction)
        {
            switch (direction)
            {
                case Directions.SouthWest:
                    return SouthWest;
                case Directions.South:
                    return South;
                case Directions.SouthEast:
                    return SouthEast;
                case Directions.West:
                    return West;
                case Directions.Center:
                    return Center;
                case Directions.East:
                    return East;
                case Directions.NorthWest:
                    return NorthWest;
                case Directions.North:
                    return North;
                case Directions.NorthEast:
                    return NorthEast;
                default:
                    throw new ArgumentException("Nonvalid direction", "direction");
            }
        }

        /// <summary>
        /// Treats a tile as empty when its type is Empty. A null tile past the edge counts as not
        /// empty.
        /// </summary>
        private bool isAreaEmpty(Directions direction)
        {
            Tile tileToTest = getTile(direction);
            return ((tileToTest != null) && (tileToTest.TileType == TunnelLordsData.TileType.Empty));
        }
    }
}
