/*
 * Adds a boxed title and instructions for choosing controller or keyboard to the splash screen,
 * and also accepts the keyboard's Accept command. The constructor works out the layout once, from
 * the title and table sizes. The depth and alpha setters push one value to every part.
 */
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TunnelLords.Screens
{
	public class ControllerSelectScreenPC : ControllerSelectScreen, IAlphaChannel
	{
		private readonly ScreenBox screenBox;
		private readonly StaticText titleText;
		private readonly StringTable stringTable;

		public ControllerSelectScreenPC(InputLibrary inputLibrary, SoundManager soundManager, SpriteFont titleFont, SpriteFont bodyFont, ContentManager content)
			: base(inputLibrary, soundManager, content)
		{
			titleText = new StaticText(titleFont);
			titleText.Text = "Set Input Device";

			stringTable = new StringTable(2);
			stringTable.DataFont = bodyFont;
			stringTable.LayerDepth = 0f;
			stringTable.AddData(0, 0, "FOR CONTROLLER:");
			stringTable.AddData(0, 1, "Press the START Button");
			stringTable.AddData(1, 0, "FOR KEYBOARD:");
			stringTable.AddData(1, 1, "Press CTRL or ENTER");
			stringTable.CalcCellDimensions();

			var screenArea = new Rectangle(0, 0, UIHelper.DesignScreenWidth, UIHelper.DesignScreenHeight);
			// The title is centered on the design-size screen. The table is centered the same way,
			// then pushed down by the title height plus 50.
			titleText.Position = UIHelper.CenterObject(screenArea, titleText.ScreenRect) + Vector2.Zero;

			stringTable.Position = UIHelper.CenterObject(screenArea, stringTable.ScreenRect);
			stringTable.Position += new Vector2(0f, titleText.ScreenRect.Height + 50);

			screenBox = new ScreenBox(content);
			// The box starts 20 left of the table and 20 above the title. Its width adds 20 on
			// each side. Its height runs from the title top to the table bottom plus 30: a title
			// top of 300 and a table bottom of 500 give a 230-high box from 280 to 510.
			screenBox.Position = new Vector2(stringTable.ScreenRect.Left - 20, titleText.ScreenRect.Top - 20);

			screenBox.Resize(stringTable.ScreenRect.Width + 40, stringTable.ScreenRect.Bottom - titleText.ScreenRect.Top + 30,
				ResizeType.OuterSize);
		}

		public override float LayerDepth
		{
			set
			{
				titleText.LayerDepth = value;
				stringTable.LayerDepth = value;
				// Title and table share the given depth. The box, and the splash through base, sit
				// 0.05 further.
				screenBox.LayerDepth = value + 0.05f;
				base.LayerDepth = value;
			}
		}

		public byte Alpha
		{
			get { return titleText.Color.A; }
			set
			{
				// The title's color with the new alpha is also given to the table, so the table
				// takes the title's RGB too.
				Color color = titleText.Color;
				color.A = value;
				titleText.Color = color;
				stringTable.DataColor = color;
				screenBox.OverallAlpha = value;
			}
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			// This runs after base.Update, which has already polled for a controller becoming
			// active this frame.
			if (inputLibrary.CheckForCommandPressed(InputCommands.Accept, InputDevice.Keyboard))
			{
				soundManager.PlaySound("MenuSelect");
				inputLibrary.SetActiveController(PlayerIndex.One);
				inputLibrary.PrimaryInputDevice = InputDevice.Keyboard;
				TransitionOut();
			}
		}

		public override void Draw(SpriteBatch batch)
		{
			base.Draw(batch);

			titleText.Draw(batch);
			stringTable.Draw(batch);
			screenBox.Draw(batch);
		}
	}
}
