/*
 * Draws a three-frame animated signal tower icon at a set position and layer depth, but only while
 * IsActive is true. The animation advances only while the icon is active, and it restarts from its
 * start when the icon is switched on.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TunnelLords.Screens {
    class SignalTowerRenderer {
        private readonly ContentManager content;
        private float layerDepth;
        private bool isActive;
        private readonly AnimatedTexture activeIcon;
        private Vector2 position;

        public SignalTowerRenderer(ContentManager content) {
            this.content = content;
            
            activeIcon = new AnimatedTexture(1f, new[] {
                                                           loadIconTexture("SignalTowerIconActive1"),
                                                           loadIconTexture("SignalTowerIconActive2"),
                                                           loadIconTexture("SignalTowerIconActive3")
                                                       }
                );
        }

        public bool IsActive {
            get { return isActive; }
            set
            {
                // The animation time is reset whenever the setter runs while the icon is inactive,
                // so switching on starts from the first frame.
                if (!isActive) {
                    activeIcon.ResetTime();
                }
                isActive = value;
            }
        }

        public float LayerDepth {
            get { return layerDepth; }
            set { layerDepth = value; }
        }

        public Vector2 Position {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Texture2D.Bounds starts at the origin, so this gives the current frame's size with X and
        /// Y at zero, not offset by Position.
        /// </summary>
        public Rectangle ScreenRect {
            get { return activeIcon.CurrentTexture.Bounds; }
        }

        public void Update(GameTime gameTime) {
            if (isActive) {
                activeIcon.Update(gameTime);
            }
        }

        public void Draw(SpriteBatch batch) {
            if (IsActive) {
                // The icon is drawn at its natural size, with no rotation and a white tint, at the
                // stored layer depth.
                batch.Draw(activeIcon.CurrentTexture, position, null, Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
            }
        }

        private Texture2D loadIconTexture(string fileName) {
            return content.Load<Texture2D>("Icons/" + fileName);
        }
    }
}
