/*
 * End-of-demo panel: a paragraph of text is revealed gradually, and below it a menu offers a
 * platform-dependent option (the system guide or a browser) plus a choice to keep playing. Update
 * does nothing while transitioning; otherwise it updates the menu, reads its input and advances
 * the paragraph. Until the paragraph is fully shown, Accept only fast-forwards it and any menu
 * selection is discarded. After that, Cancel closes the screen, Accept on the browser option opens
 * itchUrl and keeps the screen up, and Accept on anything else closes it.
 */
using System.Diagnostics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using GameUtilities.UserInterface.Paragraphs;

namespace TunnelLords.Screens
{
    #region DemoScreen
    class DemoScreen : InGameMajorScreen
    {
        #region Variables
        private readonly Menu1DColumn submitMenu;
        private const string openXboxGuide = "Open Guide";
        private const string openWebsite = "Open Browser";
        private readonly string itchUrl;

        private Paragraph paragraph;
        private ParagraphData paragraphData;
        #endregion

        #region Constructor
        public DemoScreen( ContentManager content, InputLibrary inputLibrary, SoundManager soundManager, 
                           SpriteFont titleFont, SpriteFont bodyFont, float textBaseSpeed, 
                           BuildPlatform buildPlatform, string itchUrl ) 
            : base( content, inputLibrary, soundManager, titleFont, bodyFont, "End of Demo" ) 
        {
            this.itchUrl = itchUrl;

            submitMenu = new Menu1DColumn( content, inputLibrary, soundManager );
            submitMenu.SetCancelSound( null );

            buildSelectionMenu( titleFont, buildPlatform );

            const int desiredScreenWidth = 839;
            const int desiredScreenHeight = 370;
            ResizeScreen( desiredScreenWidth, desiredScreenHeight, ResizeType.OuterSize );

            // Platforms that are always in demo mode get a panel 450 pixels tall instead of 370,
            // because their paragraph carries an extra purchase sentence.
            if ( buildPlatform.AlwaysDemoMode() )
                ResizeScreen( desiredScreenWidth, 450, ResizeType.OuterSize );

            // The paragraph is built after resizing because its wrap width comes from ScreenWidth.
            buildParagraph( bodyFont, buildPlatform );
        }
        #endregion

        #region Set Properties

        public override float LayerDepth
        {
            set
            {
                paragraph.LayerDepth = value;
                submitMenu.LayerDepth = value;
                base.LayerDepth = value;
            }
        }

        public override void TransitionIn()
        {
            // Each entry restarts the text reveal from the stored paragraph data and clears the
            // previous choice and highlight, so nothing carries over from an earlier visit.
            paragraph.ActivateBox( paragraphData );

            submitMenu.ClearSelectedItems();
            submitMenu.ResetHighlightedItems();

            base.TransitionIn();
        }

        public bool OpenWebiste
        {
            get
            {
                var item = submitMenu.GetSelectedItem() as TextMenuItem;
                return item != null && item.MenuCommand == openWebsite;
            }
        }

        /// <summary>
        /// In this class the guide option only closes the screen; this property exposes whether it
        /// was the chosen item.
        /// </summary>
        public bool IsGuideSelected
        {
            get
            {
                var item = submitMenu.GetSelectedItem() as TextMenuItem;
                return item != null && item.MenuCommand == openXboxGuide;
            }
        }

        public override Vector2 Position
        {
            set
            {
                base.Position = value;

                if ( submitMenu != null )
                {
                    // The paragraph starts 15 pixels in and 100 pixels down from the panel corner.
                    // The menu is centred in a band made of the bottom 150 pixels of the panel.
                    paragraph.Position = value + new Vector2( 15, 100 );

                    var submitRect = new Rectangle( ScreenRect.X, ScreenRect.Bottom - 150, ScreenRect.Width, 150 );
                    submitMenu.Position = UIHelper.CenterObject( submitRect, submitMenu.ScreenRectangle );
                }
            }
        }
        #endregion

        #region Game Loop

        public override void Update( GameTime gameTime )
        {
            base.Update( gameTime );
            if ( IsTransitioning )
                return;

            submitMenu.Update( gameTime );
            updateSubmitMenuInput();
            paragraph.Update( gameTime, false );

            if ( paragraph.IsParagraphCompletlyDisplayed )
                handleMenuInput();
            else if ( inputLibrary.CheckForCommandPressed( InputCommands.Accept ) )
                paragraph.QuicklyFinishDisplayingText();
        }

        private void handleMenuInput()
        {
            if ( inputLibrary.CheckForCommandPressed( InputCommands.Cancel ) )
                TransitionOut();

            else if ( inputLibrary.CheckForCommandPressed( InputCommands.Accept ) )
            {
                if ( OpenWebiste )
                    handleWebisteSelected();
                else
                    TransitionOut();
            }
        }

        private void handleWebisteSelected()
        {
            // Clearing the selection leaves the menu ready for another choice, so the screen stays
            // up after the browser opens.
            submitMenu.ClearSelectedItems();
            // UseShellExecute lets the operating system open the address with its default handler
            // instead of treating it as an executable.
            Process.Start(new ProcessStartInfo(itchUrl) { UseShellExecute = true });
        }

        private void updateSubmitMenuInput()
        {
            if ( IsActive )
            {
                submitMenu.UpdateInput();

                // The menu reads input before the paragraph check, so an Accept that fast-forwards
                // the text could also select an item; that selection is cleared here.
                if ( !paragraph.IsParagraphCompletlyDisplayed && submitMenu.IsSomethingSelected )
                    submitMenu.ClearSelectedItems();
            }
        }

        public override void Draw( SpriteBatch batch )
        {
            base.Draw( batch );

            submitMenu.Draw( batch );
            paragraph.Draw( batch );
        }
        #endregion

        #region Helper Methods
        private void buildSelectionMenu( SpriteFont titleFont, BuildPlatform buildPlatform )
        {
            submitMenu.ClearItems();

            // The guide option comes first when it is available. Otherwise only the PCDemo build
            // gets the browser option, and any other platform shows only the continue item.
            if ( buildPlatform.Xbox360GuideAvailable() )
                submitMenu.Add( new TextMenuItem( openXboxGuide, titleFont ) );
            else if ( buildPlatform == BuildPlatform.PCDemo )
                submitMenu.Add( new TextMenuItem( openWebsite, titleFont ) );
            
            submitMenu.Add( new TextMenuItem( "Continue Playing Demo", titleFont ) );

            // Highlights the first item, which is the platform option when one was added.
            submitMenu.SetToFirstIndex();
        }

        private void buildParagraph( SpriteFont bodyFont, BuildPlatform buildPlatform )
        {
            var alwaysDemoMode = buildPlatform.AlwaysDemoMode();
            var paragraphbuilder = new ParagraphBuilder( null, ScreenWidth - 20, 10, bodyFont );

            const string text = "You have reached the furthest depth available in the demo. If you have enjoyed the " +
                          "game, consider purchasing to continue mining and discovering new game features.";

            string updatedText;
            // The purchase sentence is added only for always-demo builds, after two [BR] tokens
            // that ParagraphBuilder handles. The text wraps at ScreenWidth - 20.
            if ( alwaysDemoMode && buildPlatform.Xbox360GuideAvailable() )
                updatedText = text + "[BR][BR]Tunnel Lords can be purchased on the XBOX 360 Live Indie Games Marketplace.";
            else if ( alwaysDemoMode && buildPlatform.GenericPC() )
                updatedText = text + "[BR][BR]Tunnel Lords can be purchased at: https://gamestore.example/tunnel-lords.";
            else
                updatedText = text;

            paragraphData = paragraphbuilder.BuildParagraph( updatedText, Color.White );
            paragraph = new Paragraph( 6, bodyFont.LineSpacing );
        }
        #endregion
    }
    #endregion
}
