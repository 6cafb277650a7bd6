/*
 * Shows a titled paragraph that closes on Exit or Accept once its text is complete, and resizes
 * itself to fit each new text.
 */
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TunnelLords.Screens
{
	class BulletinScreen : ScreenWithParagraph
	{
		public BulletinScreen(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager, SpriteFont titleFont, SpriteFont bodyFont, float textDisplaySpeed)
			: base(content, inputLibrary, soundManager, titleFont, bodyFont, textDisplaySpeed) { }

		public override void Update(GameTime gameTime)
		{
			if (inputLibrary.CheckForCommandPressed(InputCommands.Exit) || inputLibrary.CheckForCommandPressed(InputCommands.Accept))
			{
				// A press while the paragraph is still incomplete does nothing here, and
				// base.Update below still runs.
				if (IsParagraphComplete)
				{
					TransitionOut();
				}
			}

			base.Update(gameTime);
		}

		public override void Draw(SpriteBatch batch)
		{
			base.Draw(batch);
		}

		public override void ChangeText(string title, string text)
		{
			base.ChangeText(title, text);

			// The screen is forced active while it is measured and resized, then hidden. Width is
			// fixed at 839, and height is the paragraph's bottom minus 20: a bottom of 500.7
			// truncates to 500, giving 480.
			ForceActive();
			var maxYDim = (int) CurrentParagraphMaxBottom;

			ResizeScreen(839, maxYDim - 20, ResizeType.OuterSize);
			ForceHidden();
		}
	}
}
