/*
 * Builds the options menu's list of settings and their choice texts for the build platform, and
 * adds text menu items. A ResolutionOptions instance handles resolution: it steps through the
 * standard sizes, records the user's size, and decides between regular and italic text by whether
 * that size is standard. GetSelectedIndex maps a setting name to its position in OptionsMenuItems.
 */
using GameUtilities.Input;
using GameUtilities.Sound;
using GameUtilities.UserInterface.Menus;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace TunnelLords.Screens
{
	internal class OptionsMenu : Menu1DColumn
	{
		private readonly SpriteFont bodyFont;
		private readonly SpriteFont bodyItalicFont;
		private readonly ResolutionOptions resolutionOptions = new ResolutionOptions();

		/// <summary>
		/// Each entry pairs a setting name with its display choices. Entries are in the order
		/// InitializeMenuItems creates them, and GetSelectedIndex returns positions in that order.
		/// </summary>
		public OptionsMenu.OptionsMenuItem[] OptionsMenuItems;
		public class OptionsMenuItem
		{
			public string Name;
			public string[] Choices;
		}
		/// <summary>
		/// Each group starts with the name used to look up the setting, followed by the texts shown
		/// for its states.
		/// </summary>
		public const string Vibrate = "Vibrate";
		public const string VibrateOn = "Controller Vibration: On";
		public const string VibrateOff = "Controller Vibration: Off";

		public const string Sound = "Sound";
		public const string SoundMuted = "Sound: Muted";
		public const string SoundNotMuted = "Sound: Not Muted";
		
		public const string Music = "Music";
		public const string MusicMuted = "Music: Muted";
		public const string MusicNotMuted = "Music: Not Muted";
		
		public const string Bulletins = "Bulletins";
		public const string BulletinsOff = "Story Bulletins: Off";
		public const string BulletinsOn = "Story Bulletins: On";
		
		public const string Exit = "Exit";
		public const string ExitAndSaveOption = "Save Settings And Return";

		public const string Fullscreen = "Fullscreen";
		public const string FullscreenOn = "Full Screen: On";
		public const string FullscreenOff = "Full Screen: Off";

		public const string Input = "Input";
		public const string PrimaryInputKeyboard = "Primary Input: Keyboard";
		public const string PrimaryInputController = "Primary Input: Controller";

		public const string Resolution = "Resolution";
		public const string NativeResolution = "Detect & Use Native Resolution";

		public OptionsMenu(ContentManager content, InputLibrary inputLibrary, SoundManager soundManager, BuildPlatform buildPlatform, SpriteFont bodyFont)
			: base(content, inputLibrary, soundManager)
		{
			bodyItalicFont = content.Load<SpriteFont>("Fonts/BodyItalicFont");
			this.bodyFont = bodyFont;

			// The resolution is reset to the default entry before the items are built.
			resolutionOptions.SetToDefaultResolutionOption();

			InitializeMenuItems(buildPlatform);
		}

		/// <summary>
		/// Steps one entry up or down the standard list, wrapping at the ends, and returns that
		/// entry's size: increasing from 1280 x 720 gives 1280 and 800. If the current size is not
		/// standard, it resets to the default entry instead of stepping.
		/// </summary>
		public void SetStandardDisplaySize(out int width, out int height, bool increaseResolution)
		{
			resolutionOptions.UpdateStandardResolutionChange(increaseResolution);
			resolutionOptions.GetCurrentResolutionOption(out width, out height);
		}

		public void AddMenuItem(string trueMenuOption, string falseMenuOption, bool useTrueCondition, SpriteFont font)
		{
			// The item is active whichever text is chosen.
			AddMenuItem((useTrueCondition) ? trueMenuOption : falseMenuOption, true, font);
		}

		public void AddMenuItem(string text, bool isItemActive, SpriteFont font)
		{
			var menuItem = new TextMenuItem(text, font);
			menuItem.IsActive = isItemActive; 

			Add(menuItem);
		}

		public void AddResolutionMenuItem(int userSetScreenWidth, int userSetScreenHeight)
		{	
			// Records the user's size so the item shows it, such as "Resolution: 1366 x 768". The
			// text uses the regular font if the size matches a standard entry, and italic
			// otherwise.
			resolutionOptions.SetResolution(userSetScreenWidth, userSetScreenHeight);
			
			AddMenuItem(resolutionOptions.CurrentResolutionOption, true, GetResolutionOptionSpriteFont());
		}

		public void SetNativeResolution(int userSetScreenWidth, int userSetScreenHeight)
		{
			// Makes the same state change as AddResolutionMenuItem but adds no item.
			resolutionOptions.SetResolution(userSetScreenWidth, userSetScreenHeight);
		}

		public int GetSelectedIndex(string selectedMenuOption)
		{
			for (int i = 0; i < OptionsMenuItems.Length; i++)
			{
				if (OptionsMenuItems[i].Name == selectedMenuOption)
					return i;
			}

			// A name that is not found gives 0, the first item.
			return 0;
		}
		
		private OptionsMenuItem CreateOptionsMenuItem(string optionName, params string[] choices)
		{
			return new OptionsMenuItem() { Name = optionName, Choices = choices };
		}

		private void InitializeMenuItems(BuildPlatform buildPlatform)
		{
			string[] vibrate = { VibrateOn, VibrateOff };
			string[] music = { MusicNotMuted, MusicMuted };
			string[] sound = { SoundNotMuted, SoundMuted };
			string[] bulletins = { BulletinsOn, BulletinsOff };

			if (buildPlatform.GenericPC())
			{
				// PC builds get nine settings, including input device, fullscreen and resolution;
				// other platforms get five. The Resolution choices are the StandardResolutions
				// array itself, passed straight through params.
				OptionsMenuItems = new []
				{
					CreateOptionsMenuItem(Input, PrimaryInputKeyboard, PrimaryInputController),
					CreateOptionsMenuItem(Vibrate,  vibrate),
					CreateOptionsMenuItem(Music, music),
					CreateOptionsMenuItem(Sound, sound),
					CreateOptionsMenuItem(Fullscreen, FullscreenOn, FullscreenOff),
					CreateOptionsMenuItem(NativeResolution, NativeResolution),
					CreateOptionsMenuItem(Resolution,  resolutionOptions.StandardResolutions),
					CreateOptionsMenuItem(Bulletins, bulletins),
					CreateOptionsMenuItem(Exit,  ExitAndSaveOption)
				};
			}
			else
			{
				OptionsMenuItems = new []
				{
					CreateOptionsMenuItem(Vibrate, vibrate),
					CreateOptionsMenuItem(Music, music),
					CreateOptionsMenuItem(Sound, sound),
					CreateOptionsMenuItem(Bulletins, bulletins),
					CreateOptionsMenuItem(Exit,  ExitAndSaveOption)
				};
			}
		}

		private SpriteFont GetResolutionOptionSpriteFont()
		{
			if (resolutionOptions.UsingStandardResolution())
				return bodyFont;

			return bodyItalicFont;
		}
	}
}
