/*
 * Slides an object off screen in one direction and back in from the same side, at a fixed speed in
 * pixels per second. Initialize binds the object, screen size and resting position, and marks the
 * transition Active. While the base class state is TransitionIn or TransitionOut, each Update
 * moves the object by one frame's distance. It then checks whether the object has reached its
 * resting position or fully left the screen, and switches to Active or Hidden. The Force methods
 * jump straight to the end position and state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.ScreenTransitions
{
    public class MoveTransition: ScreenTransition
    {
        public enum TransitionDirection
        {
            Up,
            Down,
            Left,
            Right
        };

        private TransitionDirection directionOut = TransitionDirection.Down;
        /// <summary>
        /// The per-frame distance is this value times elapsed seconds: 1000 pixels per second over
        /// a 16 ms frame moves 16 pixels.
        /// </summary>
        private float pixelsPerSecond = 1000;
        private IMoveTransition objectToMove;
        private Vector2 activePosition;
        private int screenWidth;
        private int screenHeight;

        public void Initialize(IMoveTransition objectToMove, TransitionDirection directionToTransitionOut, int screenWidth, int screenHeight, Vector2 activePosition)
        {
            this.objectToMove = objectToMove;
            this.directionOut = directionToTransitionOut;
            this.screenWidth = screenWidth;
            this.screenHeight = screenHeight;
            this.ActivePosition = activePosition;
            this.screenState = ScreenState.Active;
        }

        public float PixelsPerSecondToMove
        {
            get { return this.pixelsPerSecond; }
            set { this.pixelsPerSecond = value; }
        }

        public Vector2 ActivePosition
        {
            get { return activePosition; }
            set { activePosition = value; }
        }

        public override void ForceTransitionIn()
        {
            this.objectToMove.Position = this.activePosition;
            base.ForceTransitionIn();
        }

        public override void ForceTransitionOut()
        {
            // Only the coordinate on the exit axis changes; the other coordinate stays where the
            // object is.
            Vector2 newPosition = objectToMove.Position;
            if (directionOut == TransitionDirection.Down)
            {
                // One pixel past the edge, which is just far enough to pass the off-screen check
                // for the same direction; for Up, Y + height becomes -1, below 0.
                newPosition.Y = this.screenHeight + 1;
            }
            else if (directionOut == TransitionDirection.Up)
            {
                newPosition.Y = -1 - this.objectToMove.ScreenHeight;
            }
            else if (directionOut == TransitionDirection.Left)
            {
                newPosition.X = -1 - this.objectToMove.ScreenWidth;
            }
            else if (directionOut == TransitionDirection.Right)
            {
                newPosition.X = this.screenWidth + 1;
            }
            this.objectToMove.Position = newPosition;
            base.ForceTransitionOut();
        }

        public override void Update(GameTime gameTime)
        {
            if (this.IsTransitioningIn)
            {
                this.updatePositionIn(gameTime);
                this.checkAndSetIfTransInComplete();
                // The last step can overshoot by up to one frame's distance, so on completion the
                // object is snapped exactly to its resting position.
                if (this.IsTransitionComplete)
                    this.objectToMove.Position = this.activePosition;
            }
            else if (this.IsTransitioningOut)
            {
                this.updatePositionOut(gameTime);
                this.checkAndSetIfTransOutComplete();
            }
        }

        public override void Draw(SpriteBatch batch)
        {
        }

        private void checkAndSetIfTransOutComplete()
        {
            // Hidden only once the object is wholly past the edge: its top below the screen height
            // for Down, or its far edge left of or above zero for Left and Up.
            if (this.directionOut == TransitionDirection.Down)
            {
                if (this.objectToMove.Position.Y > this.screenHeight)
                    this.screenState = ScreenState.Hidden;
            }
            else if (this.directionOut == TransitionDirection.Up)
            {
                if (this.objectToMove.Position.Y + this.objectToMove.ScreenHeight < 0)
                    this.screenState = ScreenState.Hidden;
            }
            else if (this.directionOut == TransitionDirection.Left)
            {
                if (this.objectToMove.Position.X + this.objectToMove.ScreenWidth < 0)
                    this.screenState = ScreenState.Hidden;
            }
            else if (this.directionOut == TransitionDirection.Right)
            {
                if (this.objectToMove.Position.X > this.screenWidth)
                    this.screenState = ScreenState.Hidden;
            }
        }

        private void checkAndSetIfTransInComplete()
        {
            // The object enters from the side it left by, so entry ends when it reaches or passes
            // the resting coordinate, e.g. after exiting Down it rises until Y <=
            // ActivePosition.Y.
            if (this.directionOut == TransitionDirection.Down)
            {
                if (this.objectToMove.Position.Y <= this.activePosition.Y)
                    this.screenState = ScreenState.Active;
            }
            else if (this.directionOut == TransitionDirection.Up)
            {
                if (this.objectToMove.Position.Y >= this.activePosition.Y)
                    this.screenState = ScreenState.Active;
            }
            else if (this.directionOut == TransitionDirection.Left)
            {
                if (this.objectToMove.Position.X >= this.activePosition.X)
                    this.screenState = ScreenState.Active;
            }
            else if (this.directionOut == TransitionDirection.Right)
            {
                if (this.objectToMove.Position.X <= this.activePosition.X)
                    this.screenState = ScreenState.Active;
            }
        }

        /// <summary>
        /// Moves opposite to the exit direction, starting from the object's current position.
        /// </summary>
        private void updatePositionIn(GameTime gameTime)
        {
            Vector2 newPosition = this.objectToMove.Position;
            float pixelsToMove = this.pixelsPerSecond * (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (this.directionOut == TransitionDirection.Down)
            {
                newPosition.Y -= pixelsToMove;
            }
            else if (this.directionOut == TransitionDirection.Up)
            {
                newPosition.Y += pixelsToMove;
            }
            else if (this.directionOut == TransitionDirection.Left)
            {
                newPosition.X += pixelsToMove;
            }
            else if (this.directionOut == TransitionDirection.Right)
            {
                newPosition.X -= pixelsToMove;
            }
            this.objectToMove.Position = newPosition;
        }

        /// <summary>
        /// Moves along the exit direction; no snap follows, since any fully off-screen position
        /// counts as done.
        /// </summary>
        private void updatePositionOut(GameTime gameTime)
        {
            Vector2 newPosition = this.objectToMove.Position;
            float pixelsToMove = this.pixelsPerSecond * (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (this.directionOut == TransitionDirection.Down)
            {
                newPosition.Y += pixelsToMove;
            }
            else if (this.directionOut == TransitionDirection.Up)
            {
                newPosition.Y -= pixelsToMove;
            }
            else if (this.directionOut == TransitionDirection.Left)
            {
                newPosition.X -= pixelsToMove;
            }
            else if (this.directionOut == TransitionDirection.Right)
            {
                newPosition.X += pixelsToMove;
            }
            this.objectToMove.Position = newPosition;
        }
    }
}
