/*
 * Abstract base for full in-game panels that slide in and out: it adds a centred title and
 * horizontal rule to a bordered screen and drives a move transition. The constructor centres the
 * panel on the design-sized screen before creating the transition, so the transition takes that
 * centred spot as its resting position. Subclasses reach the drillship through DrillshipInfo,
 * which ChangeDrillship replaces.
 */
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using GameUtilities.UserInterface.ScreenTransitions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TunnelLords.Drillship;

namespace TunnelLords.Screens
{
    abstract class InGameMajorScreen : ScreenWithBorder, IMoveTransition
    {
        protected readonly StaticText Title;

        private readonly HorizontalRule horizontalRule;
        /// <summary>
        /// Null until ChangeDrillship is called; subclasses use it when acting on the drillship.
        /// </summary>
        protected DrillshipStateInfo DrillshipInfo;

        public InGameMajorScreen(ContentManager content, InputLibrary inputLibrary,
            SoundManager soundManager, SpriteFont titleFont, SpriteFont bodyFont,
            string titleText) 
            : base(content, inputLibrary, soundManager)
        {
            Title = new StaticText(titleFont);
            Title.Text = titleText;

            horizontalRule = new HorizontalRule(content);
            horizontalRule.Width = 600;

            // Initializes the transition
            Position = UIHelper.CenterObject(new Rectangle(0, 0, UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight), ScreenRect);

            // The transition gets the panel's size once, here; ScreenHeight adds 20 pixels to the
            // panel's height.
            MoveTransition transition = new MoveTransition();
            transition.Initialize(this, MoveTransition.TransitionDirection.Up, ScreenWidth,
                ScreenHeight, Position);
            base.transition = transition;
        }

        /// <summary>
        /// Call after Position changes. It points the transition's resting spot at the current
        /// position and forces the transition out, so the next transition in lands there. The cast
        /// relies on the MoveTransition set in the constructor.
        /// </summary>
        public void ResetActiveScreenPosition()
        {
            (transition as MoveTransition).ActivePosition = Position;
            transition.ForceTransitionOut();
        }

        public int ScreenWidth
        {
            get { return ScreenRect.Width; }
        }

        public int ScreenHeight
        {
            get { return ScreenRect.Height + 20; }
        }

        /// <summary>
        /// Title and rule are centred horizontally in the panel, 10 and 57 pixels below its top.
        /// </summary>
        public override Vector2 Position
        {
            set
            {
                base.Position = value;

                Title.Position = new Vector2((UIHelper.CenterObject(ScreenRect, Title.ScreenRect)).X, value.Y + 10);

                horizontalRule.Position = new Vector2((UIHelper.CenterObject(ScreenRect,
                    horizontalRule.ScreenRectangle)).X, value.Y + 57);
            }
        }

        public override float LayerDepth
        {
            set
            {
                base.LayerDepth = value;
                Title.LayerDepth = value;
                horizontalRule.LayerDepth = value;
            }
        }

        public void ChangeDrillship(DrillshipStateInfo drillshipInfo)
        {
            DrillshipInfo = drillshipInfo;
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch batch)
        {
            // Title and rule are drawn after the bordered base.
            base.Draw(batch);
            Title.Draw(batch);

            horizontalRule.Draw(batch);
        }
    }
}
