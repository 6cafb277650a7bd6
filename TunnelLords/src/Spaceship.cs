/*
 * Runs one rocket's launch sequence and draws it. Takeoff moves it from waiting into a countdown.
 * When the countdown timer finishes, or SkipTakeoffWait is called, ignition starts, and when the
 * ignition timer finishes, liftoff starts. Reset puts it back to waiting. Update must be called
 * each frame for the timers, the flame animation and the climb to advance. During liftoff each
 * update adds the accelerator's speed to Height and to an upward pixel offset, which rolls over
 * into CurrentLocation one tile row at a time; Draw adds exhaust only during Ignition and Liftoff.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using GameUtilities;
using GameUtilities.Input;
using GameUtilities.Sound;

namespace TunnelLords
{
    internal class Spaceship
    {
        /// <summary>
        /// Stages are entered only in this order, and only Reset moves a rocket back to the first
        /// one.
        /// </summary>
        public enum RocketStage
        {
            WaitingForCountdown, Countdown, Ignition, Liftoff
        }

        /// <summary>
        /// Driven only in the Positive direction during liftoff; Reset zeroes its speed so a
        /// relaunch starts from rest.
        /// </summary>
        private readonly TwoWayAccelerator accelerator = new TwoWayAccelerator(3, -3);

        private readonly Timer ignitionTimer = new Timer();
        /// <summary>
        /// Takeoff and SetTakeoffTimer both overwrite this wait, and Takeoff does so each time it
        /// starts a countdown.
        /// </summary>
        private readonly Timer takeoffTimer = new Timer();

        private readonly SoundManager soundManager;
        private readonly MusicManager musicManager;
        private readonly InputLibrary inputLibrary;
        
        private readonly Texture2D spaceshipTexture;
        private readonly AnimatedTexture exhaustPlume;

        private RocketStage rocketStage;
        private Texture2D initialExhaust;

        private double height;
        private float layerDepth;

        private Point currentLocation;
        /// <summary>
        /// Goes negative as the ship rises, and gains 100 back each time it passes below -100.
        /// </summary>
        private Vector2 pixelOffsetFromTile;

        /// <summary>
        /// Loads the hull, the two plume frames and the ignition flame; rocketStage starts at
        /// WaitingForCountdown because that is the enum's first value.
        /// </summary>
        public Spaceship(ContentManager content, MusicManager musicManager, SoundManager soundManager, InputLibrary inputLibrary, Point startLocation)
        {
            currentLocation = startLocation;
            takeoffTimer.WaitTime = 27;
            ignitionTimer.WaitTime = 5;

            this.inputLibrary = inputLibrary;
            this.soundManager = soundManager;
            this.musicManager = musicManager;
            spaceshipTexture = content.Load<Texture2D>("Spaceship");
            exhaustPlume = new AnimatedTexture(.125f, content.Load<Texture2D>("RocketFlames1"), content.Load<Texture2D>("RocketFlames2"));

            initialExhaust = content.Load<Texture2D>("initialFlames");
        }

        public void SetTakeoffTimer(float seconds)
        {
            takeoffTimer.WaitTime = seconds;
        }


        public RocketStage CurrentRocketStage
        {
            get { return rocketStage; }
        }


        public double Height
        {
            get { return height; }
        }

        public Point CurrentLocation
        {
            get { return currentLocation; }
        }

        public Vector2 PixelOffsetFromTile { get { return pixelOffsetFromTile; } }

        public float LayerDepth
        {
            get { return layerDepth; }
            set { layerDepth = value; }
        }

        /// <summary>
        /// Acts only during the countdown: ignition starts at once and the countdown music that
        /// Takeoff started is stopped.
        /// </summary>
        public void SkipTakeoffWait()
        {
            if (rocketStage == RocketStage.Countdown)
            {
                initiateIgnition();
                musicManager.StopTrack();
            }
        }

        /// <summary>
        /// Ignored unless the rocket is waiting, so repeated calls cannot restart a countdown
        /// already running. The countdown track plays only when music is not muted, but the stage
        /// changes either way.
        /// </summary>
        public void Takeoff(float takeoffWaitTime)
        {
            if (rocketStage != RocketStage.WaitingForCountdown)
            {
                return;
            }

            takeoffTimer.WaitTime = takeoffWaitTime;

            if (!musicManager.Muted)
            {
                musicManager.PlayTrack("Countdown", false);
            }

            rocketStage = RocketStage.Countdown;
        }

        public void Reset()
        {
            rocketStage = RocketStage.WaitingForCountdown;
            ignitionTimer.Reset();
            takeoffTimer.Reset();
            height = 0;
            accelerator.CurrentSpeed = 0;
        }

        public void Update(GameTime gameTime)
        {
            // The plume animates in every stage, so its frames are already cycling when liftoff
            // first shows it.
            exhaustPlume.Update(gameTime);

            switch (rocketStage)
            {
                case RocketStage.Countdown:
                    updateTakeoffCounter(gameTime);
                    break;
                case RocketStage.Ignition:
                    updateIgnition(gameTime);
                    break;
                case RocketStage.Liftoff:
                    accelerator.Update(gameTime, NumberSign.Positive);
                    // Height and the offset change by the speed once per update, with no scaling
                    // by elapsed time here; e.g. at speed 3 an offset of -99 becomes -102.
                    height += accelerator.CurrentSpeed;
                    pixelOffsetFromTile.Y -= (float)accelerator.CurrentSpeed;
                    // Each full tile climbed moves CurrentLocation up one row.
                    if(pixelOffsetFromTile.Y < -100)
                    {
                        // Continuing that example, the row goes up by one and the offset becomes
                        // -2; at most one row is crossed per update.
                        currentLocation.Y -= 1;
                        pixelOffsetFromTile.Y += 100;
                    }
                    break;
            }
        }

        private void updateTakeoffCounter(GameTime gameTime)
        {
            takeoffTimer.Update(gameTime);

            if (takeoffTimer.IsComplete)
            {
                initiateIgnition();
            }
        }


        /// <summary>
        /// Both the timer path and the skip path come here, and each is reachable only in
        /// Countdown, so the takeoff sound and vibration start once per launch.
        /// </summary>
        private void initiateIgnition()
        {
            soundManager.PlaySound("RocketTakeoff");
            rocketStage = RocketStage.Ignition;
            inputLibrary.ActivateVibration(15, .6f);
        }


        private void updateIgnition(GameTime gameTime)
        {
            ignitionTimer.Update(gameTime);

            if (ignitionTimer.IsComplete)
            {
                rocketStage = RocketStage.Liftoff;
            }
        }


        /// <summary>
        /// The screen position comes from the caller; this class does not turn CurrentLocation into
        /// pixels.
        /// </summary>
        public void Draw(SpriteBatch batch, Vector2 position)
        {
            drawSprite(batch, spaceshipTexture, position, layerDepth);

            if (rocketStage == RocketStage.Liftoff || rocketStage == RocketStage.Ignition)
            {
                drawExhaust(batch, position);
            }
        }

        private void drawExhaust(SpriteBatch batch, Vector2 position)
        {
            // The flame's top is set 92 pixels above the bottom of the ship texture, so it
            // overlaps the hull's base.
            Vector2 exhaustPosition = new Vector2(position.X, position.Y + spaceshipTexture.Height - 92);
            // The flame gets a depth 0.1 greater than the ship's, e.g. 0.75 becomes 0.85, so hull
            // and flame never share a depth.
            float exhaustLayerDepth = layerDepth + .1f;

            if (rocketStage == RocketStage.Ignition)
            {
                // Ignition shows the single initial flame; liftoff switches to the animated plume.
                drawSprite(batch, initialExhaust, exhaustPosition, exhaustLayerDepth);
            }
            else
            {
                drawSprite(batch, exhaustPlume.CurrentTexture, exhaustPosition, exhaustLayerDepth);
            }
        }

        /// <summary>
        /// Draws the full texture untinted, unrotated and unscaled, with its top-left corner at
        /// position.
        /// </summary>
        private void drawSprite(SpriteBatch batch, Texture2D texture, Vector2 position, float depth)
        {
            batch.Draw(texture,
                position, null, Color.White, 0,
                Vector2.Zero, 1, SpriteEffects.None, depth);
        }
    }
}
