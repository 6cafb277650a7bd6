/*
 * Holds a warning's text, a sound name and a draw colour.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace TunnelLordsData
{
    public class HudWarningData
    {
        public String Text;

        public String Sound;

        public Color Color;
    }
}
