/*
 * Owns the launch-pad rocket for the current map: AddRocket creates it, Reset discards it, and
 * Update and Draw do nothing until one exists. Each update advances the rocket, lets the Accept
 * command cut the countdown short and runs a post-liftoff timer whose completion IsComplete
 * reports. When liftoff begins it also swaps the clamp sprite to its open texture.
 */
using System.Linq;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities;
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;

namespace TunnelLords
{
    internal class SpaceshipManager
    {
        private readonly ContentManager contentManager;
        private readonly MusicManager musicManager;
        private readonly SoundManager soundManager;
        private readonly InputLibrary inputLibrary;

        /// <summary>
        /// Null before AddRocket and after Reset; LaunchRocket and spaceshipPixelOffsetFromTile use
        /// it without a null check, so AddRocket must come first.
        /// </summary>
        private Spaceship spaceship;
        
        private Point startLocation;
        /// <summary>
        /// Records whether liftoff has already been seen, so the clamp texture is swapped once per
        /// launch.
        /// </summary>
        private Spaceship.RocketStage lastRocketStage;

        private readonly Timer postTakeoffTimer = new Timer();
        
        private readonly StaticSprite rocketClamps = new StaticSprite();

        public SpaceshipManager(ContentManager content, MusicManager music, SoundManager sound, InputLibrary inputLibrary)
        {
            contentManager = content;
            soundManager = sound;
            musicManager = music;
            this.inputLibrary = inputLibrary;

            rocketClamps.Initialize(content.Load<Texture2D>("MineTiles/RocketClamp"));
            // Just below the 0.75 depth that AddRocket gives the rocket, keeping clamps and rocket
            // at separate depths.
            rocketClamps.LayerDepth = .74f;

            postTakeoffTimer.WaitTime = 20;
        }


        /// <summary>
        /// Reloads the closed clamp texture because Update replaces it with the open one at
        /// liftoff; startLocation is kept, so SpaceshipLocation still has a value.
        /// </summary>
        public void Reset()
        {
            spaceship = null;
            postTakeoffTimer.Reset();

            lastRocketStage = Spaceship.RocketStage.WaitingForCountdown;
            rocketClamps.Initialize(contentManager.Load<Texture2D>("MineTiles/RocketClamp"));
        }

        //the location the map needs to render at
        public Point SpaceshipLocation
        {
            get
            {
                //while not initialized, send the player to the startor the rocket location

                if (spaceship == null)
                {
                    return startLocation;
                }

                return spaceship.CurrentLocation;                
            }
        }

        public Vector2 spaceshipPixelOffsetFromTile
        {
            get
            {
                return spaceship.PixelOffsetFromTile;
            }
        }

        /// <summary>
        /// The timer advances only during liftoff, so this stays false while waiting, counting down
        /// or igniting, and turns true 20 timer units into liftoff.
        /// </summary>
        public bool IsComplete
        {
            get { return postTakeoffTimer.IsComplete; }
        }

        /// <summary>
        /// False with no rocket or with one not yet launched; true from the countdown onward.
        /// </summary>
        public bool SpaceshipActive
        {
            get { return spaceship != null && spaceship.CurrentRocketStage != Spaceship.RocketStage.WaitingForCountdown; }
        }

        public Point StartPosition
        {
            get { return startLocation; }
        }

        /// <summary>
        /// Replaces any existing rocket with a fresh one in the waiting stage.
        /// </summary>
        public void AddRocket(Point startLocation)
        {
            this.startLocation = startLocation;

            spaceship = new Spaceship(contentManager, musicManager, soundManager, inputLibrary, startLocation);
            spaceship.LayerDepth = .75f;
        }

        public void LaunchRocket(float takeoffWaitTime)
        {
            spaceship.Takeoff(takeoffWaitTime);
        }
                

        public void Update(GameTime gameTime)
        {
            if (spaceship == null)
            {
                return;
            }

            // The rocket updates first, so the checks below see the stage it reached this frame.
            spaceship.Update(gameTime);

            if (spaceship.CurrentRocketStage == Spaceship.RocketStage.Countdown && inputLibrary.CheckForCommandPressed(InputCommands.Accept))
            {
                spaceship.SkipTakeoffWait();
            }

            if (spaceship.CurrentRocketStage == Spaceship.RocketStage.Liftoff)
            {
                postTakeoffTimer.Update(gameTime);
            }

            // Fires on the first update that sees Liftoff; lastRocketStage then stays Liftoff
            // until Reset.
            if (lastRocketStage != Spaceship.RocketStage.Liftoff && spaceship.CurrentRocketStage == Spaceship.RocketStage.Liftoff)
            {
                rocketClamps.Initialize(contentManager.Load<Texture2D>("MineTiles/RocketClampOpen"));

                lastRocketStage = Spaceship.RocketStage.Liftoff;
            }
        }

        public void Draw(SpriteBatch batch, Vector2 spaceshipPosition, Vector2 spaceportPosition)
        {
            if (spaceship == null)
            {
                return;
            }

            // The clamps sit 100 pixels left of the spaceport position.
            rocketClamps.Position = spaceportPosition + new Vector2(-100, 0);
            rocketClamps.Draw(batch);

            spaceship.Draw(batch, spaceshipPosition);
        }
    }
}
