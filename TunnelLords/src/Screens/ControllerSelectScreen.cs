/*
 * Shows a splash image and leaves as soon as the input library reports a controller becoming
 * active, playing the menu-select sound first.
 */
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TunnelLords.Screens
{
	public class ControllerSelectScreen : Screen
	{
		private readonly StaticSprite splash = new StaticSprite();

		public ControllerSelectScreen(InputLibrary inputLibrary, SoundManager soundManager, ContentManager content) : base(inputLibrary, soundManager)
		{
			splash.Initialize(content.Load<Texture2D>("SplashScreen"));
		}

		public virtual float LayerDepth
		{
			// This property can only be set. The splash is placed at the given depth plus 0.05, so
			// 0.1 becomes 0.15.
			set { splash.LayerDepth = value + 0.05f; }
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			if (inputLibrary.PollForActiveController())
			{
				soundManager.PlaySound("MenuSelect");
				TransitionOut();
			}
		}

		public override void Draw(SpriteBatch batch)
		{
			// The splash is drawn before anything base.Draw adds.
			splash.Draw(batch);
			
			base.Draw(batch);
		}
	}
}
