/*
 * Segmented horizontal gauge that shows up to MaxItemsInList colored slots, each 20 pixels wide.
 * The background texture is cut into 20-pixel strips and drawn once per slot, tinted with that
 * slot's color. The foreground is then drawn across the whole width, with the cap at its right
 * end. MaxItemsInList sets the gauge width and trims extra colors, and AddIntervals never grows
 * the list past it.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Gauges;

namespace TunnelLords.Screens
{
    class HorizontalStretchGauge : Gauge
    {
        #region Variables
        private readonly StaticSprite gaugeBackground = new StaticSprite();
        private readonly StaticSprite gaugeForeground = new StaticSprite();
        private readonly StaticSprite gaugeCap = new StaticSprite();
        private readonly List<Color> intervals = new List<Color>();
        private int maxItemsInList;
        private int itemPixelWidth;
        #endregion

        #region Constructor
        public HorizontalStretchGauge( ContentManager content )
        {
            var path = "UserInterface/Hud/";

            gaugeBackground.Initialize( content.Load<Texture2D>( path + "CargoGaugeBackground" ) );
            gaugeForeground.Initialize( content.Load<Texture2D>( path + "CargoGaugeForeground" ) );
            gaugeCap.Initialize( content.Load<Texture2D>( path + "CargoGaugeCap" ) );

            // The slot width must be set before MaxItemsInList, because that setter multiplies by
            // it.
            itemPixelWidth = 20;
        }
        #endregion

        #region Set Properties
        public int MaxItemsInList
        {
            get { return maxItemsInList; }
            set
            { 
                maxItemsInList = value;

                // Lowering the limit drops colors from the end: five colors with a new limit of 3
                // keep the first three.
                if ( intervals.Count > maxItemsInList )
                    intervals.RemoveRange( maxItemsInList, intervals.Count - maxItemsInList );

                // Example: a limit of 10 gives a 200-pixel source strip of the foreground.
                // Background and foreground are both resized to that width, keeping the
                // foreground's current position and height.
                gaugeForeground.SourceRect = new Rectangle( 0, 0, itemPixelWidth * maxItemsInList, gaugeForeground.ScreenRect.Height );

                var screenRect = gaugeForeground.ScreenRect;
                screenRect.Width = itemPixelWidth * maxItemsInList;
                gaugeBackground.ScreenRect = screenRect;
                gaugeForeground.ScreenRect = screenRect;
            }
        }

        public Vector2 Position
        {
            get { return gaugeBackground.Position; }
            set
            {
                gaugeBackground.Position = value;
                // The cap is not moved here; Draw places it from the foreground's position each
                // frame.
                gaugeForeground.Position = value;
            }
        }

        public Rectangle ScreenRect
        {
            get { return gaugeBackground.ScreenRect; }
        }

        public float LayerDepth
        {
            get { return gaugeBackground.LayerDepth; }
            set
            {
                gaugeBackground.LayerDepth = value;
                gaugeForeground.LayerDepth = value - 0.05f;
                gaugeCap.LayerDepth = value - 0.06f;
            }
        }
        #endregion

        #region Gauge Functions
        public List<Color> GetIntervals()
        {
            // Returns the live list, so changes made through it take effect directly and are not
            // checked against MaxItemsInList.
            return intervals;
        }

        public void AddIntervals( params Color[] colors )
        {
            if ( colors == null )
                return;

            foreach ( var color in colors )
            {
                // Colors beyond the limit are dropped; while the limit is still 0, nothing is
                // added.
                if ( intervals.Count < maxItemsInList )
                    intervals.Add( color );
            }
        }

        public void RemoveIntervals( params Color[] colors )
        {
            // Each passed color removes only its last matching entry, so [Red, Blue, Red] minus
            // Red leaves [Red, Blue]. Pass a color twice to remove two entries.
            foreach ( var color in colors )
                for ( var i = intervals.Count - 1; i >= 0; i-- )
                {
                    if ( color != intervals[i] )
                        continue;

                    intervals.RemoveAt( i );
                    break;
                }
        }

        public void RemoveAllIntervals()
        {
            intervals.Clear();
        }

        public void Draw( SpriteBatch batch )
        {
            for ( var i = 0; i < intervals.Count; i++ )
            {
                // Slot i takes source pixels i * 20 to i * 20 + 20 and is drawn at the same offset
                // from the foreground's left edge, so slot 2 covers pixels 40 to 60.
                gaugeBackground.SourceRect = new Rectangle( i*itemPixelWidth, 0, itemPixelWidth, ScreenRect.Height );
                gaugeBackground.ScreenRect = new Rectangle( gaugeForeground.ScreenRect.X + ( i*itemPixelWidth ), gaugeForeground.ScreenRect.Y, itemPixelWidth, ScreenRect.Height );
                gaugeBackground.Color = intervals[i];
                gaugeBackground.Draw( batch );
            }
            // The background is the whole gauge again, as ScreenRect and Position report it.
            gaugeBackground.ScreenRect = gaugeForeground.ScreenRect;

            gaugeForeground.Draw( batch );

            // The cap overlaps the foreground's right edge by 2 pixels and lines up with the top
            // of the gauge.
            gaugeCap.Position = new Vector2( gaugeForeground.ScreenRect.Right - 2, ScreenRect.Top );
            gaugeCap.Draw( batch );
        }
        #endregion
    }
}
