/*
 * Defines map tiles by name, group, passability type, sprite names with their source rectangles, a
 * depth range, a frequency, damage and whether they are placed at random. Fields marked optional
 * keep their defaults when the content omits them: ints become 0, and the rectangle array becomes
 * null until CreateDefaultSpriteRectangles fills it.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace TunnelLordsData
{
    public enum TileType
    {
        Empty,
        Drillable,
        Impassable
    }

    public class TileData
    {
        /// <summary>
        /// The initializer keeps Group non-null when the content leaves it out.
        /// </summary>
        private String group = "";

        public String Name { get; set; }

        [ContentSerializer(Optional = true)]
        public String Group
        {
            get { return group; }
            set
            {
                group = value;
            }
        }

        public TileType TileType { get; set; }

        public bool RandomlyPlaced { get; set; }

        public String[] Sprites { get; set; }

        [ContentSerializer(Optional = true)]
        public Rectangle[] SpriteRectangles { get; set; }

        [ContentSerializer(Optional = true)]
        public int MinDepth { get; set; }

        [ContentSerializer(Optional = true)]
        public int MaxDepth { get; set; }

        [ContentSerializer(Optional = true)]
        public int Frequency { get; set; }

        [ContentSerializer(Optional = true)]
        public int Damage { get; set; }

        /// <summary>
        /// Replaces any existing rectangles with one rectangle per sprite, each at 0,0 and 100 by
        /// 100. For example, three sprites give three identical rectangles. Sprites must not be
        /// null.
        /// </summary>
        public void CreateDefaultSpriteRectangles()
        {
            this.SpriteRectangles = new Rectangle[this.Sprites.Length];

            for (int i = 0; i < Sprites.Length; i++)
            {
                SpriteRectangles[i] = new Rectangle(0, 0, 100, 100);
            }
        }
    }
}
