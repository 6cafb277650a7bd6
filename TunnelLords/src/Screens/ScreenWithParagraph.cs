/*
 * A bordered screen that shows a title, a horizontal rule and a paragraph whose text is revealed
 * over time. ChangeText sets the title and starts a new paragraph, Update advances the reveal and
 * lets Accept finish it at once, and the Position setter stacks title, rule and paragraph from the
 * top. The screen slides in and out through a MoveTransition to the left.
 */
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.UserInterface.Paragraphs;
namespace TunnelLords.Screens
{
    class ScreenWithParagraph : ScreenWithBorder, GameUtilities.UserInterface.ScreenTransitions.IMoveTransition
    {
        #region Fields

        private readonly HorizontalRule horizontalRule;
        private readonly StaticText titleText;
        private readonly ParagraphBuilder paragraphBuilder;
        private readonly Paragraph paragraph;

        #endregion

        #region Constructor

        /// <summary>
        /// Width of the screen rectangle; ScreenHeight adds 20 pixels to the rectangle's height.
        /// </summary>
        public int ScreenWidth { get { return this.ScreenRect.Width; } }
        public int ScreenHeight { get { return this.ScreenRect.Height + 20; } }


       


        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenWithParagraph"/> class.
        /// </summary>
        public ScreenWithParagraph(ContentManager content, InputLibrary inputLibrary,
            SoundManager soundManager, SpriteFont titleFont, SpriteFont bodyFont, float textDisplaySpeed)
          : base( content, inputLibrary,
                soundManager)
        {
            SpriteFont bodyItalicFont = content.Load<SpriteFont>("Fonts/BodyItalicFont");

            // Sized before the transition is set up, because the MoveTransition reads ScreenRect's
            // width and height.
            this.ResizeScreen(839, 600, ResizeType.OuterSize);

            paragraph = new Paragraph(13, bodyFont.LineSpacing);
            // The italic font is passed twice alongside the regular body font, so the built
            // paragraph can draw both styles.
            paragraphBuilder = new ParagraphBuilder(null, 769,
               textDisplaySpeed, bodyFont, bodyItalicFont,
              bodyFont, bodyItalicFont);



            horizontalRule = new HorizontalRule(content);
            horizontalRule.Width = 600;

            titleText = new StaticText(titleFont);

            // The transition is given this screen's size and current position;
            // ResetActiveScreenPosition later updates the active position after the screen has
            // been moved.
            this.transition =
                new GameUtilities.UserInterface.ScreenTransitions.MoveTransition();
            ((GameUtilities.UserInterface.ScreenTransitions.MoveTransition)this.transition).Initialize(this,
                GameUtilities.UserInterface.ScreenTransitions.MoveTransition.TransitionDirection.Left
                , ScreenRect.Width, ScreenRect.Height,
                this.Position);
        }



        #endregion

        #region Public Methods


        /// <summary>
        /// Requires transition to be a MoveTransition. It stores the current position as the
        /// on-screen position, then forces the screen to its transitioned-out state.
        /// </summary>
        public void ResetActiveScreenPosition()
        {
            
            (this.transition as GameUtilities.UserInterface.ScreenTransitions.MoveTransition).ActivePosition = this.Position;
            this.transition.ForceTransitionOut();
        }

      

        public void ForceParagraphComplete()
        {
            paragraph.QuicklyFinishDisplayingText();
        }

        public float MaxParagraphBottom { get { return paragraph.MaxBottomOfAnyParagraph; } }

        public float CurrentParagraphMaxBottom { get { return paragraph.CurrentTextMaxBottom; } }

        #endregion

        #region Properties

        public override Vector2 Position
        {

            set
            {
                base.Position = value;

                titleText.Position = new Vector2(
                    UIHelper.CenterObject(this.ScreenRect, titleText.ScreenRect).X,
                    value.Y + 10);

                horizontalRule.Position = new Vector2(
                    UIHelper.CenterObject(this.ScreenRect, horizontalRule.ScreenRectangle).X,
                    value.Y + 57);

                // The paragraph starts 25 pixels below the rule's bottom, so it depends on the
                // rule having been positioned first in this setter.
                paragraph.Position = new Vector2(value.X + 35,
                    horizontalRule.ScreenRectangle.Bottom + 25);
            }
        }

        public override float LayerDepth
        {
            set
            {
                base.LayerDepth = value;
                paragraph.LayerDepth = value;
                titleText.LayerDepth = value;
                horizontalRule.LayerDepth = value;
            }
        }

        public bool IsParagraphComplete { get { return paragraph.IsParagraphCompletlyDisplayed; } }

        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime)
        {
            if (this.IsActive)
            {
                // The reveal advances only while the screen is active; base.Update runs either
                // way.
                paragraph.Update(gameTime, false);

               

                // Accept skips to the full text only while the text is still revealing, so
                // pressing it after completion does nothing here.
                if (paragraph.IsParagraphCompletlyDisplayed == false &&
                    inputLibrary.CheckForCommandPressed(InputCommands.Accept))
                {
                    this.ForceParagraphComplete();
                }

               

            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the specified batch.
        /// </summary>
        /// <param name="batch">The batch.</param>
        public override void Draw(SpriteBatch batch)
        {
            base.Draw(batch);

            paragraph.Draw(batch);
            titleText.Draw(batch);
            horizontalRule.Draw(batch);
        }

        #endregion

        #region ChangeText

        public virtual void ChangeText(string title,
            string text)
        {
            titleText.Text = title;

            

            // Builds the text in white and activates it as the current paragraph, starting its
            // reveal.
            paragraph.ActivateBox(paragraphBuilder.BuildParagraph(text, Color.White));

        }
        #endregion
    }
}
