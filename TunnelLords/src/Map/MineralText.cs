/*
 * Shows a mineral-name image that fades in, stays for a timed wait and then fades out. The
 * constructor loads ten textures, keyed by mineral name. SetMineral starts a showing and resets
 * the fade. Update must then run once per frame to move alpha. Draw renders only while a key is
 * set, and it does so at the position the caller passes, not at StartPosition.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities;
using GameUtilities.UserInterface;

namespace TunnelLords.Map
{
    /// <summary>
    /// Displays the name of a recently obtained mineral. The text fades in,
    /// stays for one second, and then fades out.
    /// </summary>
    class MineralText
    {
        /// <summary>
        /// Every key passed to SetMineral must be one of the ten names added in the constructor, or
        /// the lookup in Draw fails.
        /// </summary>
        readonly Dictionary<string, Texture2D> textureDic =
            new Dictionary<string, Texture2D>();
            
        readonly Timer fadeOutTimer = new Timer();

        /// <summary>
        /// A null value here means nothing is showing, so Update and Draw both return early.
        /// </summary>
        string mineralKey;
        float layerDepth;
        Point startPosition;

        float alpha;

        public MineralText(ContentManager content)
        {
            fadeOutTimer.WaitTime = 1f;

            addTexture(content, "Iron");
            addTexture(content, "Copper");
            addTexture(content, "Silver");
            addTexture(content, "Gold");
            addTexture(content, "Uranium");
            addTexture(content, "Emerald");
            addTexture(content, "Plutonium");
            addTexture(content, "Titanium");
            addTexture(content, "Ruby");
            addTexture(content, "Diamond");
        }

        public float LayerDepth
        {
            get { return layerDepth; }
            set { layerDepth = value; }
        }

        public Point StartPosition { get { return startPosition; } }

        private void addTexture(ContentManager content, string key)
        {
            // Each asset is loaded from the MineralText content folder under its key, so a name of
            // "Gold" loads "MineralText/Gold".
            textureDic.Add(key, content.Load<Texture2D>("MineralText/" + key));
        }

        public void SetMineral(string key, Point startPosition)
        {
            this.startPosition = startPosition;
            mineralKey = key;

            // Starting again from alpha 0 with a reset timer restarts the fade-in, even when a
            // mineral is already showing.
            fadeOutTimer.Reset();
            alpha = 0;
        }

        public void Update(GameTime gameTime)
        {
            if (mineralKey == null) return;

            fadeOutTimer.Update(gameTime);

            if (fadeOutTimer.IsComplete)
            {
                // Fading out from 1 in steps of 0.05 takes about twenty updates before the key is
                // cleared.
                alpha -= 0.05f;
                if (alpha <= 0)
                {
                    mineralKey = null;
                    return;
                }
            }
            else
            {
                // Alpha goes up by 0.2 per update and is capped at 1, so it reaches full strength
                // after five updates.
                alpha = MathHelper.Min(1, alpha + 0.2f);
            }
        }

        public void Draw(SpriteBatch batch, Vector2 position)
        {
            if (mineralKey == null) return;

            batch.Draw(textureDic[mineralKey], position, null,
                new Color(1f, 1f, 1f, alpha), 0f,
                Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
        }
    }
}
