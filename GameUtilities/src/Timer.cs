using Microsoft.Xna.Framework;

namespace GameUtilities
{
    /// <summary>
    /// Counts elapsed game seconds and flags completion once WaitTime is reached.
    /// </summary>
    public class Timer
    {
        protected bool isComplete;

        protected float waitTime = 1f;

        /// <summary>
        /// How long it has been since this timer started
        /// </summary>
        public float ElapsedTime { get; private set; }

        /// <summary>
        /// Update all of the timers logic and increment the elapsed time
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // Once complete, time stops accumulating until Reset or a new WaitTime.
            if (isComplete)
                return;

            ElapsedTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

            setIfComplete();
        }

        /// <summary>
        /// Is the timer complete yet?
        /// </summary>
        public bool IsComplete
        {
            get { return isComplete; }
        }

        /// <summary>
        /// How long before the timer will complete?
        /// </summary>
        public virtual float WaitTime
        {
            get { return waitTime; }
            set
            {
                // Negative values are ignored; any accepted value restarts the timer.
                if (value >= 0)
                {
                    waitTime = value;
                    Reset();
                }
            }
        }

        /// <summary>
        /// Reset the timer so it can be reused
        /// </summary>
        public virtual void Reset()
        {
            isComplete = false;
            ElapsedTime = 0f;
        }

        /// <summary>
        /// Perform the logic to check if the elapsed time is 
        /// greater than the total amount of wait time and mark
        /// it as complete if so
        /// </summary>
        protected virtual void setIfComplete()
        {
            // A WaitTime of zero completes on the first Update.
            if (ElapsedTime >= waitTime)
                isComplete = true;
            else
                isComplete = false;
        }
    }
}
