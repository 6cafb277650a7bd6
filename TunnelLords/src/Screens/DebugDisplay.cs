/*
 * Debug overlay that reads live state on each Draw and keeps none of its own. The drillship
 * velocity is printed in the bottom-left corner. The names of the sounds now playing are listed
 * right-aligned in the bottom-right corner and stack upward. All positions are in design-screen
 * coordinates with a 15-pixel margin.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using TunnelLords.Drillship.Movement;

namespace TunnelLords.Screens
{
    class DebugDisplay
    {
        #region Variables
        private readonly GameUtilities.Sound.SoundManager soundManager;
        private readonly SpriteFont bodyFont;
        private readonly DrillshipMoveManager moveManager;
        #endregion

        #region Constructor
        public DebugDisplay( SpriteFont bodyFont, DrillshipMoveManager moveManager, GameUtilities.Sound.SoundManager soundManager )
        {
            this.soundManager = soundManager;

            this.moveManager = moveManager;
            this.bodyFont = bodyFont;
        }
        #endregion

        #region Game Loop
        public void Draw( SpriteBatch batch )
        {
            DrawDrillshipSpeed( batch );
            DrawPlayingSounds( batch );
        }
        #endregion

        #region Helper Methods
        private void DrawDrillshipSpeed( SpriteBatch batch )
        {
            // N2 gives two decimals with the current culture's separators, so a velocity of
            // (3.14159, -0.5) prints as 3.14, -0.50 in an English culture.
            var numberFormat = "{0:N2}";

            var textToDraw = String.Format( numberFormat, moveManager.Velocity.X ) + ", " +
                             String.Format( numberFormat, moveManager.Velocity.Y );

            var pos = new Vector2( 15, UIHelper.DesignScreenHeight - bodyFont.LineSpacing - 15 );
            batch.DrawString( bodyFont, textToDraw, pos, Color.White );
        }

        private void DrawPlayingSounds( SpriteBatch batch )
        {
            List<SoundInfo> playingSounds = soundManager.GetPlayingSounds();

            for ( var i = 0; i < playingSounds.Count; i++ )
            {
                var currentSound = playingSounds[i];
                string soundName = currentSound.Key;

                // A fade label appears only while the fade still has work left: fading in until
                // the instance reaches the manager's volume, fading out until it reaches 0.
                if ( currentSound.IsFadingIn && currentSound.Instance.Volume < soundManager.Volume )
                    soundName += " - Fading In";
                else if ( currentSound.IsFadingOut && currentSound.Instance.Volume > 0 )
                    soundName += " - Fading Out";

                float stringWidth = bodyFont.MeasureString( soundName ).X;
                // Entry i sits (i + 1) line heights above the bottom margin, so the first sound is
                // lowest. With three sounds the last one is at DesignScreenHeight - 3 *
                // LineSpacing - 15.
                var pos = new Vector2( UIHelper.DesignScreenWidth - stringWidth - 15, UIHelper.DesignScreenHeight - ( ( i + 1 ) * bodyFont.LineSpacing ) - 15 );
                batch.DrawString( bodyFont, soundName, pos, Color.White );
            }
        }
        #endregion
    }
}
