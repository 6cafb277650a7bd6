/*
 * Describes a mineral by name, sprite name, value, colour and radiation damage.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace TunnelLordsData
{
    public class MineralData
    {
        public String Name { get; set; }

        public String Sprite { get; set; }        

        public int Value { get; set; }

        public Color Color { get; set; }

        /// <summary>
        /// The content may leave this out, in which case it stays 0.
        /// </summary>
        [ContentSerializer(Optional = true)]
        public int RadiationDamage { get; set; }
    }
}
