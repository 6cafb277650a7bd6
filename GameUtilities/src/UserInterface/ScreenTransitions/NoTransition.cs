/*
 * Transition with no animation: the first Update after a TransitionIn or TransitionOut request
 * sets Active or Hidden at once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameUtilities.UserInterface.ScreenTransitions
{
    public class NoTransition: ScreenTransition
    {
        public override void Update(GameTime gameTime)
        {
            if (this.IsTransitioningIn)
                this.screenState = ScreenState.Active;
            else if (this.IsTransitioningOut)
                this.screenState = ScreenState.Hidden;
        }

        public override void Draw(SpriteBatch batch)
        {
        }
    }
}
