using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.Input;
using GameUtilities.Sound;

namespace GameUtilities.UserInterface
{
    /// <summary>
    /// Intended to be used to inform the users of warnings in a standard way.  Default title, body,
    /// and iconography is included to avoid having to always create them in an ad-hoc manner elsewhere
    /// in the code.
    /// </summary>
    public class WarningScreen : ScreenWithBorder
    {
        const int defaultPadding = 20;
        const int paddingBetweenTitleAndBody = 40;

        protected readonly SpriteFont bodyFont;

        readonly StaticText title;
        readonly StaticSprite iconLeft = new StaticSprite();
        readonly StaticSprite iconRight = new StaticSprite();
        readonly List<StaticText> body = new List<StaticText>();

        private Vector2 startBodyPosition;

        /// <summary>
        /// Determines whether or not the icon should be placed at the top-left of the screen only,
        /// or if it should be placed at both the top-left and top-right.
        /// </summary>
        public bool DrawIconBothSides { get; set; }
        
        /// <summary>
        /// Constructor that uses the same font for both title and body
        /// </summary>
        /// <param name="content">
        /// The ContentManager to load the content from.
        /// </param>
        /// <param name="inputLibrary">
        /// Used to convert the AssignedMouseMode property to a MouseMode enumeration
        /// </param>
        /// <param name="titleString">The text to display as the title.</param>
        /// <param name="rectangleToCenterIn">
        /// This rectangle is the the area that the warning screen will be centered in.  If you provide
        /// the rectangle that encompasses the full screen, the warning will also be centered on the screen.
        /// All positions after placement in this contructor are relative to the origin, and not the screen -
        /// meaning the warning can be placed anywhere on the screen, not just the top left corner (0,0).
        /// </param>
        /// <param name="spriteFont">The font to use for the body strings and the header string.</param>
        public WarningScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager,
            string titleString, Rectangle rectangleToCenterIn, SpriteFont spriteFont)
            : this(content, inputLibrary, soundManager, titleString, rectangleToCenterIn, spriteFont, spriteFont, null)
        {

        }

        public WarningScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager, string titleString,
            Rectangle rectangleToCenterIn, SpriteFont titleFont, SpriteFont bodyFont)
            : this(content, inputLibrary, soundManager, titleString, rectangleToCenterIn, titleFont, bodyFont, null)
        {

        }


        /// <summary>
        /// Constructor that uses different fonts for the title and the body,
        /// and uses the provided Texture2D instead of the default regardless of control scheme
        /// in use.
        /// </summary>
        /// <param name="content">The ContentManager to load the content from.</param>
        /// <param name="inputLibrary">
        /// Used to convert the AssignedMouseMode property to a MouseMode enumeration
        /// </param>
        /// <param name="titleString">The text to display as the title.</param>
        /// <param name="rectangleToCenterIn">
        /// This rectangle is the the area that the warning screen will be centered in.  If you provide
        /// the rectangle that encompasses the full screen, the warning will also be centered on the screen.
        /// All positions after placement in this contructor are relative to the origin, and not the screen -
        /// meaning the warning can be placed anywhere on the screen, not just the top left corner (0,0).
        /// </param>
        /// <param name="titleFont">The font to use for the title.</param>
        /// <param name="bodyFont">The font to use for the body.</param>
        /// <param name="iconTexture">The icon to use for the icon Sprites.</param>
        public WarningScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager, string titleString,
            Rectangle rectangleToCenterIn, SpriteFont titleFont, SpriteFont bodyFont, Texture2D iconTexture)
            : base(content, inputLibrary, soundManager)
        {
            // Centred using the base ScreenRect size before any text is placed; the Position
            // setter is bypassed so layout runs once at the end.
            base.Position = UIHelper.CenterObject(rectangleToCenterIn, ScreenRect);

            // The warning starts hidden and is shown by the screen's own transition logic.
            base.ForceHidden();

            // Title and icons at depth 0 are drawn in front of the screen body at 0.05.
            title = new StaticText(titleFont) { Text = titleString, LayerDepth = 0 };

            OverallAlpha = 255;
            LayerDepth = 0.05f;
            this.bodyFont = bodyFont;

            iconLeft.LayerDepth = 0;
            iconRight.LayerDepth = 0;
            // The right icon mirrors the left so both face inward.
            iconRight.SpriteEffects = SpriteEffects.FlipHorizontally;

            if (iconTexture != null)
            {
                iconLeft.Initialize(iconTexture);
                iconRight.Initialize(iconTexture);
            }

            PlaceTitleAndBody();
        }

        /// <summary>
        /// Resets the body to display an entirely new set of strings.
        /// </summary>
        /// <param name="rows">The new body strings to display.</param>
        public void ChangeBodyText(params string[] rows)
        {
            body.Clear();
            for (int i = 0; i < rows.Length; i++)
            {
                // Body lines share the title's depth so they draw above the border.
                body.Add(new StaticText(bodyFont) { LayerDepth = title.LayerDepth, Text = rows[i] });
            }

            PlaceTitleAndBody();
        }

        /// <summary>
        /// Resets the body to display an entirely new set of strings.
        /// </summary>
        /// <param name="rows">The new body strings to display.</param>
        public void ChangeBodyText(List<string> rows)
        {
            ChangeBodyText(rows.ToArray());
        }

        /// <summary>
        /// Any move re-runs layout so the title, icons and body follow the screen.
        /// </summary>
        public override Vector2 Position
        {
            set
            {
                base.Position = value;
                PlaceTitleAndBody();
            }
        }

        /// <summary>
        /// If accepted or cancelled, the screen begins a transition out.
        /// </summary>
        /// <param name="gameTime"></param>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            if (IsActive)
            {
                // Either Accept or Cancel dismisses; both take the same path.
                if (inputLibrary.CheckForCommandPressed(InputCommands.Accept) ||
                    inputLibrary.CheckForCommandPressed(InputCommands.Cancel))
                {
                    TransitionOut();
                }
            }
        }

        /// <summary>
        /// Loops through all of the pieces of text and graphics to draw them with the font,
        /// text, and image assigned in the constructor.
        /// </summary>
        /// <param name="batch">The SpriteBatch to use to draw the texture and text.</param>
        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);

            title.Draw(batch);
            //Draw by first setting the position, then drawing the item
            Vector2 currentPosition = startBodyPosition;
            for (int i = 0; i < body.Count; i++)
            {
                // Body lines are repositioned every draw and stacked by the body font's line
                // spacing, so Position changes apply without re-placing each line.
                body[i].Position = currentPosition;
                body[i].Draw(batch);
                currentPosition.Y += body[i].Font.LineSpacing;
            }

            iconLeft.Draw(batch);
            if(DrawIconBothSides)
                iconRight.Draw(batch);
        }

        /// <summary>
        /// This is the postion math for base version where we support two icons instead of just a single one
        /// </summary>
        protected void PlaceTitleAndBody()
        {
            iconLeft.Position = Position + new Vector2(defaultPadding, defaultPadding);
            // Uses the sprite's own width; without an icon texture this is zero, so the icon
            // position is at the padding inset from the right edge.
            iconRight.Position = new Vector2(ScreenRect.Right - iconRight.ScreenRect.Width - defaultPadding, ScreenRect.Top + defaultPadding);

            Rectangle rectToCenterTextIn = ScreenRect;

            // With an icon the title is centred vertically on the icon's row; otherwise it is
            // placed just below the top padding at its own height.
            if (iconLeft.IsTextureAssigned)
            {
                rectToCenterTextIn.Y = iconLeft.ScreenRect.Top;
                rectToCenterTextIn.Height = iconLeft.ScreenRect.Height;
            }
            else
            {
                rectToCenterTextIn.Y += defaultPadding;
                rectToCenterTextIn.Height = title.ScreenRect.Height;
            }

            title.Position = UIHelper.CenterObject(rectToCenterTextIn, title.ScreenRect);
            // Body starts below the title, whatever its final vertical centring produced, plus the
            // fixed gap.
            startBodyPosition = new Vector2(ScreenRect.X + defaultPadding, title.ScreenRect.Bottom + paddingBetweenTitleAndBody);
        }
    }
}
