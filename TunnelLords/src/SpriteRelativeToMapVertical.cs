using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TunnelLords
{
    //the sprite sits at a specified world point
    //if the map scrolls to a point below this sprite, it will no longer display
    internal class SpriteRelativeToMapVertical
    {
        private readonly GameUtilities.UserInterface.StaticSprite sprite = new GameUtilities.UserInterface.StaticSprite();

        public SpriteRelativeToMapVertical(ContentManager content, float layerDepth)
        {
            sprite.Initialize(content.Load<Texture2D>("Starfield"));
            sprite.LayerDepth = layerDepth;
        }

        public int TopOfSpriteInMapPixels { get; set; }

        public void Draw(SpriteBatch batch, float screenTopPixelPosition)
        {
            // Skip drawing once the sprite's bottom edge is above the screen top; e.g. top 0,
            // height 720 and screen top 800 gives 720 < 800, so nothing is drawn.
            if (TopOfSpriteInMapPixels + sprite.ScreenRect.Height < screenTopPixelPosition)
            {
                return;
            }

            // Screen Y is map Y minus the scroll, so a sprite at 1000 with the screen top at 800
            // is drawn at 200.
            sprite.Position = new Microsoft.Xna.Framework.Vector2(0f, TopOfSpriteInMapPixels - screenTopPixelPosition);
            sprite.Draw(batch);
        }
    }
}
