 /*
  * A map cell built from TileData. It copies the name, group, type and damage, and loads one
  * texture per sprite layer along with each layer's source rectangle. Draw renders the layers in
  * order at the given position, giving each later layer a slightly lower layer depth.
  */
 namespace TunnelLords.Map
{

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;

    using TunnelLordsData;

    public class Tile
    {
        private readonly string name;

        private readonly TileType type;

        private readonly Texture2D[] textures;

        private readonly Rectangle[] textureRectangles;

        private readonly string group;

        private readonly int damage;

        public Tile(TileData tileData, ContentManager content)
        {
            this.name = tileData.Name;
            this.group = tileData.Group;
            this.type = tileData.TileType;
            this.damage = tileData.Damage;
            this.textures = new Texture2D[tileData.Sprites.Length];

            // Fills in the TileData's rectangles on first use. Because the null check runs each
            // time, later tiles built from the same TileData reuse those rectangles.
            if (tileData.SpriteRectangles == null)
            {
                tileData.CreateDefaultSpriteRectangles();
            }

            this.textureRectangles = new Rectangle[this.textures.Length];
            for (int i = 0; i < this.textures.Length; i++)
            {
                // Textures are loaded from the MineTiles content folder by sprite name each time a
                // Tile is constructed.
                this.textures[i] = content.Load<Texture2D>("MineTiles/" + tileData.Sprites[i]);
                this.textureRectangles[i] = tileData.SpriteRectangles[i];
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
        }

        public TileType TileType
        {
            get
            {
                return this.type;
            }
        }

        public string Group
        {
            get
            {
                return this.group;
            }
        }

        public int Damage
        {
            get
            {
                return this.damage;
            }
        }

        public void Draw(SpriteBatch batch, Vector2 cameraPosition)
        {
            const float zDepth = 0.9f;
            // Each layer's depth is 0.01 below the previous one: 0.9, then 0.89, then 0.88.
            float layerDepth = zDepth;

            for (int i = 0; i < this.textures.Length; i++)
            {
                // cameraPosition is used directly as the draw position for every layer, with no
                // per-layer offset.
                batch.Draw(this.textures[i], cameraPosition, this.textureRectangles[i], Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
                layerDepth -= 0.01f;
            }
        }
    }
}
