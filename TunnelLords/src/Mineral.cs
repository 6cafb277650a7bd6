/*
 * Holds one mineral type's values copied from MineralData and its tile texture, loaded once from
 * the MineTiles content folder, and draws that texture at a given position.
 */
using GameUtilities;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework;
using TunnelLords.Map;
using TunnelLordsData;

namespace TunnelLords
{
    class Mineral
    {
        private readonly string name;
        private readonly int value;
        private readonly Texture2D texture;
        private readonly int radiationDamage;
        private readonly Color color;

        public Mineral(MineralData mineralData, ContentManager content)
        {
            this.name = mineralData.Name;
            this.value = mineralData.Value;
            this.radiationDamage = mineralData.RadiationDamage;
            this.color = mineralData.Color;
            this.texture = content.Load<Texture2D>("MineTiles/" + mineralData.Sprite);
        }

        /// <summary>
        /// Passed as the sprite layer depth in Draw, so set it before drawing.
        /// </summary>
        public float LayerDepth { get; set; }

        public Texture2D Texture { get { return texture; } }

        public int Width { get { return texture.Width; } }

        public int Height { get { return texture.Height; } }
        
        public int Value { get { return value; } }

        public Color Color { get { return color; } }

        public string Name { get { return name; } }

        public int RadiationDamage { get { return radiationDamage; } }

        /// <summary>
        /// Draws at full size with a white tint, so the texture appears unchanged and the Color
        /// property is not applied; LayerDepth orders it when the batch sorts by depth.
        /// </summary>
        public void Draw(Microsoft.Xna.Framework.Graphics.SpriteBatch batch, Vector2 location)
        {
            batch.Draw(texture, location, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, LayerDepth);
        }
    }
}
