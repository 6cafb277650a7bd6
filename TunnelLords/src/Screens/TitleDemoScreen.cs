/*
 * Runs a demo-only screen that reveals a purchase message and then offers a short menu.
 * BuildPlatform shapes both: only PCDemo gets the browser item, and only Xbox 360 guide or generic
 * PC builds get a place to buy appended to the text. While the paragraph is still appearing,
 * Accept finishes the text and any menu selection is cleared. Once it is fully shown, Cancel or
 * Accept closes the screen, except that Accept on the browser item opens the URL instead.
 * TransitionIn restarts the paragraph and menu each time.
 */
#region Using Statements
using System.Diagnostics;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.Menus;
using GameUtilities.UserInterface.Paragraphs;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace TunnelLords.Screens
{
    /// <summary>
    /// Shown in the demo version.  Tells the user where the full game can be purchased
    /// and, on the PC demo, lets them open the store page in a browser.
    /// </summary>
    class TitleDemoScreen : ScreenWithBorder
    {
        #region Fields
        /// <summary>
        /// Used both as the menu item's label and as the command openWebsiteSelected compares
        /// against, so changing it changes both.
        /// </summary>
        private const string openWebsite = "Open Browser";
        private Paragraph paragraph;
        private ParagraphData paragraphData;

        // 1D menu that allows tunnel lord to proceed
        private readonly Menu1DColumn submitMenu;
        private readonly StaticText title;

        private readonly HorizontalRule horizontalRule;
        /// <summary>
        /// Appears in the paragraph for generic PC builds and is the target opened through the
        /// shell.
        /// </summary>
        private readonly string itchUrl;
        private readonly StaticSprite splashScreen = new StaticSprite();
        #endregion

        #region Initialization
        public TitleDemoScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager,
            SpriteFont bodyFont, SpriteFont titleFont, BuildPlatform buildPlatform, string itchUrl)
            : base(content, inputLibrary, soundManager)
        {
            title = new StaticText(titleFont);
            title.Text = "Unlock Full Game";
            this.itchUrl = itchUrl;

            splashScreen.Initialize(content.Load<Texture2D>("SplashScreen"));
            // Given a fixed depth of .4; the LayerDepth setter leaves the splash and the rule
            // alone.
            splashScreen.LayerDepth = .4f;

            // Must run before buildParagraph, which wraps text to ScreenRect.Width - 20.
            ResizeScreen(650, 400, ResizeType.OuterSize);

            // Make the background a little less transparent than normal
            Color gradientColor = BackgroundGradientColorStart;
            gradientColor.A = 250;
            BackgroundGradientColorStart = gradientColor;

            Color gradientColor2 = BackgroundGradientColorEnd;
            // Both gradient ends get the same alpha, and the gradient has to be rebuilt for the
            // new colours to show.
            gradientColor2.A = gradientColor.A;
            BackgroundGradientColorEnd = gradientColor2;;
            RebuildGradient();

            buildParagraph(bodyFont, buildPlatform);

            submitMenu = new Menu1DColumn(content, inputLibrary, soundManager);
            // "Continue Playing Demo" is always added, so the menu has one item on other
            // platforms.
            if (buildPlatform == BuildPlatform.PCDemo)
                submitMenu.Add(new TextMenuItem(openWebsite, titleFont));
            submitMenu.Add(new TextMenuItem("Continue Playing Demo", titleFont));

            submitMenu.SetCancelSound(null);

            horizontalRule = new HorizontalRule(content);
            horizontalRule.Width = 500;
        }
        #endregion

        #region Properties
        public override float LayerDepth
        {
            set
            {
                paragraph.LayerDepth = value;
                submitMenu.LayerDepth = value;
                title.LayerDepth = value;
                base.LayerDepth = value;
            }
        }

        /// <summary>
        /// False when nothing is selected or the selection is not a text item.
        /// </summary>
        private bool openWebsiteSelected
        {
            get
            {
                TextMenuItem item = submitMenu.GetSelectedItem() as TextMenuItem;
                if (item == null)
                    return false;
                return item.MenuCommand == openWebsite;
            }
        }

        public override Vector2 Position
        {
            set
            {
                base.Position = value;

                title.Position = new Vector2((UIHelper.CenterObject(ScreenRect, title.ScreenRect)).X, value.Y + 10);

                horizontalRule.Position = new Vector2((UIHelper.CenterObject(ScreenRect, horizontalRule.ScreenRectangle)).X,
                    value.Y + 57);

                // submitMenu is assigned after paragraph, so this check covers both fields if
                // Position is set before construction finishes.
                if (submitMenu != null)
                {
                    paragraph.Position = value + new Vector2(15, 100);
                    // The menu is centred in a band covering the panel's bottom 150 pixels.
                    Rectangle menuBounds = new Rectangle(ScreenRect.X, ScreenRect.Bottom - 150,
                                                         ScreenRect.Width, 150);
                    submitMenu.Position = UIHelper.CenterObject(menuBounds,
                                                                submitMenu.ScreenRectangle);
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Restarts the text reveal and clears the old selection and highlight, so each showing
        /// starts fresh.
        /// </summary>
        public override void TransitionIn()
        {
            paragraph.ActivateBox(paragraphData);

            submitMenu.ClearSelectedItems();
            submitMenu.ResetHighlightedItems();

            base.TransitionIn();
        }
        #endregion

        #region Update
        /// <summary>
        /// Updates the Screen's state
        /// </summary>
        /// <param name="gameTime">GameTime</param>
        public override void Update(GameTime gameTime)
        {
            // The base update runs first, and all input is ignored while a transition is in
            // progress.
            base.Update(gameTime);
            if (IsTransitioning)
                return;

            submitMenu.Update(gameTime);
            // Menu input is read every frame, but the helper clears any selection made before the
            // text is complete.
            updateSubmitMenuInput();

            paragraph.Update(gameTime, false);
            if (paragraph.IsParagraphCompletlyDisplayed)
                handleMenuInput();
            else
            {
                // Accept skips the rest of the reveal instead of acting on the menu.
                if (inputLibrary.CheckForCommandPressed(InputCommands.Accept))
                    paragraph.QuicklyFinishDisplayingText();
            }
        }

        /// <summary>
        /// Cancel is checked first, so it closes the screen even when Accept is pressed in the same
        /// frame.
        /// </summary>
        private void handleMenuInput()
        {
            if (inputLibrary.CheckForCommandPressed(InputCommands.Cancel))
            {
                TransitionOut();
                return;
            }

            if (inputLibrary.CheckForCommandPressed(InputCommands.Accept))
            {
                if (openWebsiteSelected)
                {
                    handleOpenWebsiteSelected();
                    return;
                }

                    TransitionOut();
            }
        }

        /// <summary>
        /// Clearing the selection keeps the screen open and lets the item be chosen again.
        /// UseShellExecute hands the URL to the operating system to open.
        /// </summary>
        private void handleOpenWebsiteSelected()
        {
            submitMenu.ClearSelectedItems();
            Process.Start(new ProcessStartInfo(itchUrl) { UseShellExecute = true });
        }

        /// <summary>
        /// Builds the paragraph data that TransitionIn activates each time.
        /// </summary>
        private void buildParagraph(SpriteFont bodyFont, BuildPlatform buildPlatform)
        {
            paragraph = new Paragraph(4, bodyFont.LineSpacing);
            ParagraphBuilder builder = new ParagraphBuilder(null, ScreenRect.Width - 20, 10,
                                                            bodyFont);
            string text =
                "We hope you enjoy Tunnel Lord's demo.[BR][BR]The full game can be purchased ";

            // On any other platform the text ends after "purchased " with nothing appended.
            if (buildPlatform.Xbox360GuideAvailable())
                text += "on the XBOX 360 Live Indie Games Marketplace.";
            else if (buildPlatform.GenericPC())
                text += "at: " + itchUrl + ".";

            paragraphData = builder.BuildParagraph(text, Color.White);
        }

        private void updateSubmitMenuInput()
        {
            // Menu input is taken only while this screen is active.
            if (IsActive)
            {
                submitMenu.UpdateInput();

                if (!paragraph.IsParagraphCompletlyDisplayed && submitMenu.IsSomethingSelected)
                    submitMenu.ClearSelectedItems();
            }
        }
        #endregion

        #region Draw
        /// <summary>
        /// Draws the screen
        /// </summary>
        /// <param name="batch">SpriteBatch</param>
        public override void Draw(SpriteBatch batch)
        {
            // The splash sprite is drawn here as well, at its fixed .4 depth.
            base.Draw(batch);

            title.Draw(batch);

            submitMenu.Draw(batch);
            paragraph.Draw(batch);
            splashScreen.Draw(batch);

            horizontalRule.Draw(batch);
        }
        #endregion
    }
}
