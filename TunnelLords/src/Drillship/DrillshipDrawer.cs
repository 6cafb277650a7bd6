/*
 * Loads the drillship's sprites, advances their animations each frame from the ship's state, and
 * draws the stacked sprite layers. Update chooses which animations advance and sets the shared
 * spriteEffects field from the facing. Draw and drawSprite then read that field, so the body,
 * wheels, jets and drill all flip the same way. Death switches the body and fire sprites and
 * starts destroyedViewTimer; Reset restarts that timer and DestroyedViewTimeOver reports when it
 * has finished. Update must run before Draw each frame so the flip and the current animation
 * frames are up to date.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameUtilities;


namespace TunnelLords.Drillship
{
    /// <summary>
    /// This class must be updated before the pixel location.
    /// </summary>
    public class DrillshipDrawer
    {
        /// <summary>
        /// Flip applied to every sprite in drawSprite. It persists between frames, and no branch
        /// changes it for states that name no direction, such as drilling down, so those states
        /// keep the last facing.
        /// </summary>
        SpriteEffects spriteEffects;

        Texture2D bodyTexture;

        Texture2D destroyedBodyTexture;

        Texture2D initialFireTexture;

        AnimatedTexture wheelTextures;

        AnimatedTexture drillTextures;

        AnimatedTexture jetSmokeTextures;

        AnimatedTexture destroyedFireTextures;

        List<Texture2D> jetTextures = new List<Texture2D>();

        /// <summary>
        /// Advances only while Update is called with isDead, so its elapsed time measures time
        /// since death.
        /// </summary>
        Timer destroyedViewTimer = new Timer();


        /// <summary>
        /// Every asset loads from a fixed content path; ContentManager.Load throws if one is
        /// missing, so construction fails rather than drawing with a null texture.
        /// </summary>
        public DrillshipDrawer(ContentManager content)
        {
            initialFireTexture = content.Load<Texture2D>("Drillship/ExplodeSmall");
            wheelTextures = new AnimatedTexture(0.3f,
                content.Load<Texture2D>("Drillship/Wheels1"),
                content.Load<Texture2D>("Drillship/Wheels2"),
                content.Load<Texture2D>("Drillship/Wheels3"),
                content.Load<Texture2D>("Drillship/Wheels4"));

            drillTextures = new AnimatedTexture(0.2f,
                content.Load<Texture2D>("Drillship/Drill1"),
                content.Load<Texture2D>("Drillship/Drill2"));

            jetSmokeTextures = new AnimatedTexture( 0.125f,
                content.Load<Texture2D>("Drillship/JetSmoke1"),
                content.Load<Texture2D>("Drillship/JetSmoke2"));

            destroyedFireTextures = new AnimatedTexture(0.26f,
                content.Load<Texture2D>("Drillship/Explode1"),
                content.Load<Texture2D>("Drillship/Explode2"));

            // This wait time is how long DestroyedViewTimeOver stays false once the ship is dead.
            destroyedViewTimer.WaitTime = 10;

            bodyTexture = content.Load<Texture2D>("Drillship/DrillshipBase");
            destroyedBodyTexture = content.Load<Texture2D>("Drillship/SmashedDrillship");
            // Draw reads only index 0, so this first entry must exist.
            jetTextures.Add(content.Load<Texture2D>("Drillship/Jets"));
        }

        /// <summary>
        /// Call before pdating other items.
        /// </summary>
        public void Reset()
        {
            // Restarts the timer that DestroyedViewTimeOver and the fire choice in Draw both read.
            destroyedViewTimer.Reset();
        }

        public bool DestroyedViewTimeOver
        {
            get
            {
                // Unchanged while the ship is alive, because Update advances the timer only when
                // isDead is true.
                return destroyedViewTimer.IsComplete;
            }
        }

        /// <summary>
        /// Call after Reset method.
        /// </summary>
        public void Update(GameTime gameTime, DrillshipState drillshipState, bool isDrillshipFalling, bool isDrillshipFlying, bool isDead)
        {
            // The fire animation and the view timer advance only after death. In Draw, the timer's
            // ElapsedTime decides when the single initial fire gives way to the looping fire.
            if (isDead)
            {
                destroyedFireTextures.Update(gameTime);
                destroyedViewTimer.Update(gameTime);
            }
            // Only the Facing states are handled here; the helpers below handle the moving and
            // drilling states, and any other state keeps the previous flip.
            if (drillshipState == DrillshipState.FacingLeft)
            {
                spriteEffects = SpriteEffects.FlipHorizontally;
            }
            else if (drillshipState == DrillshipState.FacingRight)
            {
                spriteEffects = SpriteEffects.None;
            }
            // Drilling states are never MovingLeft or MovingRight, so after this call only the
            // flying branch below can also apply to them.
            if (drillshipState.IsDrilling())
            {
                updateDrilling(drillshipState, gameTime);
            }
            // Vertical motion takes priority: while flying or falling the wheels stay still, even
            // if the state is MovingLeft or MovingRight.
            if (isDrillshipFlying || isDrillshipFalling)
            {
                updateFlying(drillshipState, isDrillshipFlying, gameTime);
            }
            else if (drillshipState.IsMovingHorizontally())
            {
                updateDriving(drillshipState, gameTime);
            }
        }

        /// <summary>
        /// Let this method change the direction the drill faces.
        /// </summary>
        void updateDrilling(DrillshipState drillshipState, GameTime gameTime)
        {
            if (drillshipState == DrillshipState.DrillingLeft)
            {
                spriteEffects = SpriteEffects.FlipHorizontally;
                // The wheels turn only for sideways drilling; drilling down animates just the
                // drill.
                wheelTextures.Update(gameTime);
                drillTextures.Update(gameTime);
            }
            else if (drillshipState == DrillshipState.DrillingRight)
            {
                spriteEffects = SpriteEffects.None;
                wheelTextures.Update(gameTime);
                drillTextures.Update(gameTime);
            }
            else if (drillshipState.IsDrillingDown())
            {
                drillTextures.Update(gameTime);
            }
        }

        /// <summary>
        /// Spins the wheels and drill and faces the sprite in the direction of travel.
        /// </summary>
        void updateDriving(DrillshipState drillshipState, GameTime gameTime)
        {
            wheelTextures.Update(gameTime);

            drillTextures.Update(gameTime);
            // Resetting to None first makes every state except MovingLeft face right.
            spriteEffects = SpriteEffects.None;
            if (drillshipState == DrillshipState.MovingLeft)
            {
                spriteEffects = SpriteEffects.FlipHorizontally;
            }
        }

        void updateFlying(DrillshipState drillshipState, bool isDrillshipFlying, GameTime gameTime)
        {
            if (drillshipState == DrillshipState.MovingLeft)
            {
                spriteEffects = SpriteEffects.FlipHorizontally;
            }
            else if (drillshipState == DrillshipState.MovingRight)
            {
                spriteEffects = SpriteEffects.None;
            }
            // Falling only updates the facing; the jet smoke animates only while the ship is
            // flying.
            if (isDrillshipFlying)
            {
                jetSmokeTextures.Update(gameTime);
            }
        }

        /// <summary>
        /// rotating drill textures in drilling methods.
        /// </summary>
        public void Draw(SpriteBatch batch, Vector2 location, DrillshipState drillshipState, 
            bool isDrillshipFalling, bool isDrillshipFlying, bool isDead)
        {
            
            // Layers sit around this value: body +0.02, drill +0.01, wheels 0, jets -0.01, fire
            // -0.02. Keep these gaps if layers are added, because the SpriteBatch uses them to
            // order the sprites.
            float layerFront = 0.7f;
            if (isDead)
            {
                drawSprite(batch, destroyedBodyTexture, location, layerFront + .02f);
                // The initial fire shows for four frame durations of the fire animation. For
                // example, with a FrameDuration of 0.26 it shows while ElapsedTime is at most
                // 1.04, and the looping fire shows after that.
                if (destroyedViewTimer.ElapsedTime <= destroyedFireTextures.FrameDuration * 4)
                {
                    drawSprite(batch, initialFireTexture, location, layerFront - .02f);
                }
                else
                {
                    drawSprite(batch, destroyedFireTextures.CurrentTexture, location, layerFront - .02f);
                }
            }
            else//is alive
            {
                drawSprite(batch, bodyTexture, location, layerFront + .02f);
                drawSprite(batch, wheelTextures.CurrentTexture, location, layerFront);
                
            }
            
            // The jets are drawn whether the ship is dead or alive, as long as it is flying.
            if (isDrillshipFlying)
            {
                float layerJets = layerFront - 0.01f;
                drawSprite(batch, jetTextures[0], location, layerJets);
                drawSprite(batch, jetSmokeTextures.CurrentTexture, location, layerJets);
            }
            // A dead ship gets no drill sprite, and the wheels were already left out above.
            if (isDead) return;
            float layer = layerFront + .01f;
            // When drilling down, the drill turns to point downward and is nudged 15 pixels down
            // and 5 pixels toward the hull. The offset is mirrored per facing because the flip
            // already mirrors the texture.
            if (drillshipState == DrillshipState.DrillingDownFacingRight)
            {
                Vector2 newLocation = location + new Vector2(-5, 15);
                drawSprite(batch, drillTextures.CurrentTexture, newLocation, layer, (float)Math.PI / 2f);
            }
            else if (drillshipState == DrillshipState.DrillingDownFacingLeft)
            {
                // A three-quarter turn, instead of the quarter turn used when facing right,
                // because this texture is drawn horizontally flipped.
                Vector2 newLocation = location + new Vector2(5, 15);
                drawSprite(batch, drillTextures.CurrentTexture, newLocation, layer,
                    (float)(Math.PI/2 + Math.PI));
            }
            else
            {
                drawSprite(batch, drillTextures.CurrentTexture, location, layer);
            }
        }

        void drawSprite(SpriteBatch batch, Texture2D texture, Vector2 location, float layerDepth)
        {
            drawSprite(batch, texture, location, layerDepth, 0f);
        }

        /// <summary>
        /// Adds half the texture size to location and uses the texture centre as the origin, so
        /// location remains the unrotated top-left corner while rotation and flipping pivot on the
        /// centre. For example, a 40x30 texture at (100,50) is drawn centred on (120,65). The
        /// halves use integer division, so an odd width of 41 shifts by 20.
        /// </summary>
        void drawSprite(SpriteBatch batch, Texture2D texture, Vector2 location, float layerDepth, float rotation)
        {
            location.X += texture.Width / 2;
            location.Y += texture.Height / 2;
            batch.Draw(texture, location, null, Color.White, rotation,
                new Vector2(texture.Width / 2, texture.Height / 2), 1.0f, 
                spriteEffects, layerDepth);
        }
    }
}
