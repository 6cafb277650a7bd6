/*
 * Draws an overlay showing how far the drillship has cut into the tile ahead, picking one of five
 * sprites by how far it has pushed past the tile boundary. Draw works out the drilling direction
 * from the ship state, measures the progress from the pixel offset, chooses a sprite and places it
 * on the neighbouring tile. It keeps two values between frames: the last state, so a dead ship's
 * overlay stays put, and a flag that InitialDrillDirection reports back to the caller on the next
 * frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TunnelLords.Drillship;

namespace TunnelLords.Map
{
    internal class TileDrillThroughRender
    {
        /// <summary>
        /// Indexes 0 to 4 match the thresholds above 30, 40, 50, 60 and 70 used in
        /// chooseDrillThroughSprite.
        /// </summary>
        private readonly Texture2D[] coverSprites = new Texture2D[5];
        /// <summary>
        /// Set only when progress falls in the band above 30 and up to 40. InitialDrillDirection
        /// reads the value left by the most recent Draw.
        /// </summary>
        private bool removeSmallStripOfDirt;
        private readonly int tileHeight;
        private readonly int tileWidth;
        private readonly int drillshipWidth;
        private DrillshipState previousDrillshipState;

        public TileDrillThroughRender(ContentManager content, int tileWidth, int tileHeight, int drillshipWidth)
        {
            coverSprites[0] = content.Load<Texture2D>("PartiallyDrilledTile30");
            coverSprites[1] = content.Load<Texture2D>("PartiallyDrilledTile40");
            coverSprites[2] = content.Load<Texture2D>("PartiallyDrilledTile50");
            coverSprites[3] = content.Load<Texture2D>("PartiallyDrilledTile60");
            coverSprites[4] = content.Load<Texture2D>("PartiallyDrilledTile70");
            this.tileHeight = tileHeight;
            this.tileWidth = tileWidth;
            this.drillshipWidth = drillshipWidth;
        }

        /// <summary>
        /// Returns Center unless the last Draw set the flag, so the caller empties the strip ahead
        /// only in that first band.
        /// </summary>
        public Directions InitialDrillDirection(DrillshipState state)
        {
            if (removeSmallStripOfDirt)
            {
                return determineDrillDirection(state);
            }
            return Directions.Center;
        }

        public void Draw(SpriteBatch spriteBatch, Vector2 tilePosition, Vector2 pixelOffsetFromTile, DrillshipState state, bool isDead)
        {
            // A dead ship keeps the state it had on the last live frame, so the overlay does not
            // change or vanish at death.
            if (isDead)
            {
                state = previousDrillshipState;
            }
            float percentageDrilled = findPercentTileDrilled(determineDrillDirection(state), pixelOffsetFromTile);
            Texture2D partialDrillTile = chooseDrillThroughSprite(percentageDrilled);

            if (state == DrillshipState.DrillingLeft)
            {
                draw(spriteBatch, partialDrillTile, tilePosition + new Vector2(-tileWidth, 0f), 0.0f, SpriteEffects.FlipHorizontally);

            }
            else if (state == DrillshipState.DrillingRight)
            {
                draw(spriteBatch, partialDrillTile, tilePosition + new Vector2(tileWidth, 0f), 0f, SpriteEffects.None);
            }
            else if (state.IsDrillingDown())
            {
                // The sprite is rotated a quarter turn about its top-left, so its position is
                // moved by a full tile on both axes to land the rotated image over the tile below.
                draw(spriteBatch, partialDrillTile, tilePosition + new Vector2(tileWidth, tileHeight), MathHelper.PiOver2, SpriteEffects.None);
            }
            previousDrillshipState = state;
        }

        /// <summary>
        /// A null sprite means progress has not passed 30, so nothing is drawn. The draw uses layer
        /// depth 0.75.
        /// </summary>
        private void draw(SpriteBatch spriteBatch, Texture2D sprite, Vector2 position, float rotation, SpriteEffects spriteEffect)
        {
            if (sprite == null)
            {
                return;
            }
            spriteBatch.Draw(sprite, position, null, Color.White, rotation, Vector2.Zero, 1.0f, spriteEffect, 0.75f);
        }

        private Directions determineDrillDirection(DrillshipState drillshipState)
        {
            if (drillshipState == DrillshipState.DrillingLeft)
            {
                return Directions.West;
            }
            if (drillshipState == DrillshipState.DrillingRight)
            {
                return Directions.East;
            }
            if (drillshipState.IsDrillingDown())
            {
                return Directions.South;
            }
            return Directions.Center;
        }

        /// <summary>
        /// Returns the pixels the ship has pushed past the tile boundary. East and South subtract
        /// the gap between tile and ship width, and West negates X. Example with tileWidth 100 and
        /// drillshipWidth 80: offset X 55 going east gives 55 - 20 = 35, so coverSprites[0] is
        /// chosen. Offset X -45 going west gives 45, so coverSprites[1] is chosen.
        /// </summary>
        private float findPercentTileDrilled(Directions direction, Vector2 pixelOffsetFromTile)
        {
            switch (direction)
            {
                case Directions.East:
                    return pixelOffsetFromTile.X - (tileWidth - drillshipWidth);
                case Directions.West:
                    return pixelOffsetFromTile.X * -1f;
                case Directions.South:
                    return pixelOffsetFromTile.Y - (tileWidth - drillshipWidth);
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// The flag is cleared on every call, so it stays set only while progress remains in the
        /// lowest band. A value of 30 or less returns null.
        /// </summary>
        private Texture2D chooseDrillThroughSprite(float percentDrilled)
        {
            removeSmallStripOfDirt = false;
            if (percentDrilled > 70f)
            {
                return coverSprites[4];
            }
            if (percentDrilled > 60f)
            {
                return coverSprites[3];
            }
            if (percentDrilled > 50f)
            {
                return coverSprites[2];
            }
            if (percentDrilled > 40f)
            {
                return coverSprites[1];
            }
            if (percentDrilled > 30f)
            {
                removeSmallStripOfDirt = true;
                return coverSprites[0];
            }
            return null;
        }
    }
}
