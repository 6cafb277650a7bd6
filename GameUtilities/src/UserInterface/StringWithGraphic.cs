using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace GameUtilities.UserInterface
{
	/// <summary>
	/// Takes two String sections and places a graphic
	/// between both to allow displaying text and
	/// a graphic in a single line.
	/// </summary>
    public class StringWithGraphic
    {
        SpriteFont font;		
        Vector2 position;
        Texture2D graphic;
		string preGraphicString = "";
		string postGraphicString = "";
		Color textColor = Color.White;
		float layerDepth = 0.3f;
		/// <summary>
		/// Recomputed at each Draw; ScreenRect called before the first Draw uses the initial scale
		/// of 1.
		/// </summary>
		float graphicScale = 1;

        #region Accessor Methods
        public SpriteFont Font
        {
            get { return font; }
            set { font = value; }
        }

        public Texture2D Graphic
        {
            get { return graphic; }
            set { graphic = value; }
        }

        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value;}
        }

		public string PreGraphicString
		{
			get { return preGraphicString; }
			set {
				// Null is ignored so the strings are never null and MeasureString never gets null.
				if(value != null) {
					preGraphicString = value; 
				}
			} 
		}
		public string PostGraphicString
		{
			get { return postGraphicString; }
			set {
				if(value != null) {
					postGraphicString = value; 
				}
			} 
		}

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

		/// <summary>
		/// Returns a Rectangle that encompasses the entire graphic object
		/// </summary>
		public Rectangle ScreenRect
		{
			get {
				//find the length of the final string
				int lastStringWidth = (int)font.MeasureString(postGraphicString).X;
				return new Rectangle((int)position.X, (int)position.Y,
					//we want the width to be the right edge of the text minus the starting X position
					(int)(FindPostTextPosition().X + lastStringWidth - position.X),//width
					font.LineSpacing);//height

			}
		}

		public float LayerDepth
		{
			get { return layerDepth; }
			set { layerDepth = value; }
		}
        #endregion

        #region Drawing
        /// <summary>
		/// Draws the two strings and the graphic using the
		/// left over space.  Order is preGraphicString -> graphic -> postGraphicString
		/// </summary>
		/// <param name="batch">SpriteBatch to draw to</param>
		public void Draw(SpriteBatch batch) {
			// Must run before positions are found, since the post-text offset depends on the
			// scaled graphic width.
			FindGraphicScale();
			batch.DrawString(font,preGraphicString, position, textColor,0,
				Vector2.Zero,1,SpriteEffects.None,layerDepth);
			if(graphic != null) {
				batch.Draw(graphic,FindGraphicPosition(),null, Color.White,0,
					Vector2.Zero,graphicScale,SpriteEffects.None, layerDepth);
			}
			batch.DrawString(font,postGraphicString, FindPostTextPosition(), textColor,0,
				Vector2.Zero, 1,SpriteEffects.None, layerDepth);
		}

		#endregion

		private Vector2 FindGraphicPosition()
		{
			Vector2 graphicPosition = new Vector2();
			//find text coordinates
			graphicPosition.X = position.X + font.MeasureString(preGraphicString).X;
			graphicPosition.Y = position.Y;//always use base position.Y value for vertical

			return graphicPosition;
		}

		private Vector2 FindPostTextPosition()
		{
			Vector2 finalTextPosition = new Vector2();
			int graphicWidth = 0;
			if(graphic != null)
				graphicWidth = graphic.Width;
			finalTextPosition.X = position.X + font.MeasureString(preGraphicString).X + 
				graphicWidth * graphicScale;
			finalTextPosition.Y = position.Y;

			return finalTextPosition;
		}

		private void FindGraphicScale()
		{
			//If no graphic then it's a scale of 1
			if(graphic == null)
				return;

			float stringHeight = font.LineSpacing;
			// Graphics are only shrunk to fit the line, never enlarged.
			if(graphic.Height <= stringHeight) {
				graphicScale = 1;
				return;
			}
			// Float division keeps the fraction; for example 32/48 gives about 0.667.
			graphicScale = stringHeight / graphic.Height;
		}
    }
}
