/*
 * Extends the controller selection screen with a "Press Start to Begin" prompt, centred
 * horizontally on the design screen and 50 pixels below its centre. Alpha reads and writes only
 * the prompt's color alpha, so a fade through IAlphaChannel changes just that text. LayerDepth
 * goes to both the prompt and the base screen. Draw renders the base screen first and the prompt
 * after it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework.Content;

namespace TunnelLords.Screens
{
    public class ControllerSelectScreenXbox : ControllerSelectScreen, IAlphaChannel
    {
        #region Variables
        private readonly StaticText titleText;
        #endregion

        #region Constructor
        public ControllerSelectScreenXbox( InputLibrary inputLibrary, SoundManager soundManager, SpriteFont bodyFont, ContentManager content )
            : base( inputLibrary, soundManager, content )
        {
            titleText = new StaticText( bodyFont ) { Text = "Press Start to Begin" };
            var pos = UIHelper.CenterObject( new Rectangle( 0, 0, UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight ), titleText.ScreenRect );
            titleText.Position = pos + new Vector2( 0, 50 );
        }
        #endregion

        #region Set Properties
        public override float LayerDepth
        {
            set
            {
                titleText.LayerDepth = value;
                base.LayerDepth = value;
            }
        }

        public byte Alpha
        {
            get { return titleText.Color.A; }
            set 
            {
                // Color is a struct, so the alpha is changed on a copy that is then assigned back;
                // A cannot be set through the property directly.
                Color overlayColor = titleText.Color;
                overlayColor.A = value;
                titleText.Color = overlayColor;
            }
        }
        #endregion

        #region Game Loop
        public override void Update( GameTime gameTime )
        {
            base.Update( gameTime );
        }

        public override void Draw( SpriteBatch batch )
        {
            base.Draw( batch );

            titleText.Draw( batch );
        }
        #endregion
    }
}
