/*
 * Shows the credits as a two-column table of roles and names, with a version line, over a
 * full-screen splash image. Each Position assignment lays out the table and the version text
 * relative to the splash, and the constructor ends by setting Position to the origin. While the
 * screen is active, either Accept or Cancel starts the transition out, and the base Update runs
 * afterwards. ScreenWidth and ScreenHeight report the design resolution to IMoveTransition, not
 * the splash size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using GameUtilities.UserInterface.ScreenTransitions;
using TunnelLords.Drillship.Movement;

namespace TunnelLords.Screens
{
    #region CreditsScreen
    class CreditsScreen : Screen, IMoveTransition
    {
        #region Variables

        private readonly Menu1DColumn mainMenu;
        private readonly Vector2 versionRelativePos;

        private readonly StringTable creditsTable = new StringTable( 2 );
        private readonly StaticSprite splash = new StaticSprite();
        private readonly LabelAndValue version = new LabelAndValue();

        public MainMenuSelection MainMenuSelection { get; set; }

        #endregion

        #region Constructor

        public CreditsScreen( ContentManager content, InputLibrary inputLibrary, SoundManager soundManager,
                              SpriteFont bodyFont, string versionString, Vector2 versionRelativePos )
            : base( inputLibrary, soundManager )
        {
            this.versionRelativePos = versionRelativePos;

            creditsTable.DataFont = bodyFont;
            creditsTable.HeaderFont = bodyFont;

            creditsTable.AddData( 0, 0, "Programming" );
            creditsTable.AddData( 0, 1, "Alex Marlowe" );

            creditsTable.AddData( 1, 0, "Graphics" );
            creditsTable.AddData( 1, 1, "Jamie Marlowe" );

            creditsTable.AddData( 2, 0, "Music and Sound Effects" );
            creditsTable.AddData( 2, 1, "Sam Marlowe" );

            creditsTable.AddData( 3, 0, "Special Thanks" );
            creditsTable.AddData( 3, 1, "Robin, Avery-Lynn, Jordan, Morgan");
            // Row 4 fills only the second column: it continues the previous row's list and leaves
            // the left cell empty.
            creditsTable.AddData( 4, 1, "Quinn" );

            // Cell sizes are computed after all rows are added and before Position is set, because
            // the Position setter centres the table by its measured ScreenRect.
            creditsTable.CalcCellDimensions();

            version.SetBothFonts( content.Load<SpriteFont>( "Fonts/SubBodyFont" ) );
            version.Label = "Version: ";
            version.ValueString = versionString;

            mainMenu = new Menu1DColumn( content, inputLibrary, soundManager );
            mainMenu.SetCancelSound( null );

            splash.Initialize( content.Load<Texture2D>( "SplashScreen" ) );

            // Placing the splash at the origin also runs the layout of the table and the version
            // text in the Position setter.
            Position = Vector2.Zero;
        }

        #endregion

        #region Set Properties

        public int ScreenWidth
        {
            get { return UIHelper.DesignScreenWidth; }
        }

        public int ScreenHeight
        {
            get { return UIHelper.DesignScreenHeight; }
        }

        public float LayerDepth
        {
            set
            {
                creditsTable.LayerDepth = value;
                version.LayerDepth = value;
                splash.LayerDepth = value + 0.05f;
            }
        }

        public Vector2 Position
        {
            get { return splash.Position; }
            set
            {
                splash.Position = value;

                // The table is centred across the splash; its Y is fixed at 400 pixels above the
                // splash bottom.
                creditsTable.Position = new Vector2( UIHelper.CenterObject( splash.ScreenRect, creditsTable.ScreenRect ).X,
                                         splash.ScreenRect.Bottom - 400 );
                // versionRelativePos is an offset from the splash's bottom-left corner, so a
                // negative Y lifts the text up onto the image.
                version.Position = new Vector2( splash.ScreenRect.Left, splash.ScreenRect.Bottom ) + versionRelativePos;
            }
        }
        #endregion

        #region Game Loop

        public override void Update( GameTime gameTime )
        {
            if ( IsActive )
            {
                if ( inputLibrary.CheckForCommandPressed( InputCommands.Accept )
                     || inputLibrary.CheckForCommandPressed( InputCommands.Cancel ) )
                    TransitionOut();
            }

            base.Update( gameTime );
        }

        public override void Draw( SpriteBatch batch )
        {
            creditsTable.Draw( batch );
            version.Draw( batch );
            splash.Draw( batch );

            base.Draw( batch );
        }
        #endregion
    }
    #endregion
}
