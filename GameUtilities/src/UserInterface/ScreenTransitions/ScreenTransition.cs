/*
 * Base state machine for screen transitions. TransitionIn and TransitionOut only record a request;
 * each subclass's Update then moves the state on to Active or Hidden. The Force methods set the
 * end state directly.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace GameUtilities.UserInterface.ScreenTransitions
{
    public abstract class ScreenTransition
    {
        protected ScreenState screenState;

        public abstract void Update(GameTime gameTime);
        public abstract void Draw(SpriteBatch batch);

        public virtual void ForceInactive()
        {
            this.screenState = ScreenState.Inactive;
        }

        public virtual void ForceTransitionIn()
        {
            this.screenState = ScreenState.Active;
        }

        public virtual void ForceTransitionOut()
        {
            this.screenState = ScreenState.Hidden;
        }

        public virtual void TransitionIn()
        {
            // Ignored when already Active, so a shown screen does not replay its entry;
            // TransitionOut likewise does nothing when Hidden.
            if (this.screenState != ScreenState.Active)
                this.screenState = ScreenState.TransitionIn;
        }

        public virtual void TransitionOut()
        {
            if (this.screenState != ScreenState.Hidden)
                this.screenState = ScreenState.TransitionOut;
        }

        public bool IsTransitioning => this.screenState == ScreenState.TransitionIn || this.screenState == ScreenState.TransitionOut;

        /// <summary>
        /// Inactive counts as neither transitioning nor complete.
        /// </summary>
        public bool IsTransitionComplete => this.screenState == ScreenState.Active || this.screenState == ScreenState.Hidden;

        public bool IsActive => this.checkScreenState(ScreenState.Active);
        public bool IsHidden => this.checkScreenState(ScreenState.Hidden);
        public bool IsTransitioningIn => this.checkScreenState(ScreenState.TransitionIn);
        public bool IsTransitioningOut => this.checkScreenState(ScreenState.TransitionOut);
        public bool IsInactive => this.checkScreenState(ScreenState.Inactive);

        private bool checkScreenState(ScreenState stateToCheck) => this.screenState == stateToCheck;
    }
}
