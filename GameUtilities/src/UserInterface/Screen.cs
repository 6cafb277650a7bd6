/*
 * A base screen whose update, draw and visibility state all go through a ScreenTransition. The
 * transition is a NoTransition unless a subclass assigns another. Subclasses that override Update
 * or Draw call the base version so the transition keeps running. The Is properties pass the
 * transition's state through unchanged.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface.ScreenTransitions;

namespace GameUtilities.UserInterface
{
    public class Screen
    {
        public Screen(InputLibrary inputLibrary, SoundManager soundManager)
        {
            this.soundManager = soundManager;
            this.inputLibrary = inputLibrary;
            transition = new NoTransition();
        }
 
        protected List<IScreenObject> screenObjects;       
        protected SoundManager soundManager;
        protected InputLibrary inputLibrary;

        /// <summary>
        /// The constructor assigns NoTransition; a subclass can replace it to change how the screen
        /// enters and leaves.
        /// </summary>
        protected ScreenTransition transition;
        
        public virtual void Update(GameTime gameTime)
        {
            transition.Update(gameTime);
        }

        public virtual void Draw(SpriteBatch batch)
        {
            transition.Draw(batch);
        }

        public virtual void TransitionIn()
        {
            transition.TransitionIn();
        }

        public virtual void TransitionOut()
        {
            transition.TransitionOut();
        }

        /// <summary>
        /// ForceHidden and ForceActive call the transition's Force variants rather than
        /// TransitionOut and TransitionIn.
        /// </summary>
        public virtual void ForceHidden()
        {
            transition.ForceTransitionOut();
        }

        public virtual void ForceActive()
        {
            transition.ForceTransitionIn();
        }

        public bool IsTransitioning
        { get { return transition.IsTransitioning; } }

        public bool IsActive
        { get { return transition.IsActive; } }

        public bool IsHidden
        { get { return transition.IsHidden; } }

        public bool IsInactive
        { get { return transition.IsInactive; } }
        
    }
}
