/*
 * Saves settings as a text file of "Key: Value" lines and reads them back into a SettingsData.
 * Reading collects every non-comment line into a dictionary, then a switch copies the known keys
 * into fields. Any exception along the way replaces the result with defaults and rewrites the file
 * with them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameUtilities.Input;
using TunnelLordsData;

namespace TunnelLords.Settings
{
	/// <summary>
	/// Dynamically serializes and deserializes game settings to a text file as 'keys' and 'values'
	/// </summary>
	class TextSettingsSerializer : ISettingsSerializer
	{
		private readonly string filename;

		private const string bulletins = "Bulletins";
		private const string fullScreen = "FullScreen";
		private const string resolutionWidth = "ResolutionWidth";
		private const string resolutionHeight = "ResolutionHeight";
		private const string controllerVibrates = "ControllerVibrates";
		private const string primaryControlInput = "PrimaryControlInput";
		private const string musicMuted = "MusicMuted";
		private const string soundMuted = "SoundMuted";
		private const string musicVolume = "MusicVolume";
		private const string soundVolume = "SoundVolume";

		private const char sepChar = ':';
		private const char space = ' ';
		private const char comment = ';';

		public TextSettingsSerializer(string gameWorkingDirectory)
		{
			if (gameWorkingDirectory != null)
				filename = gameWorkingDirectory + "/Settings.txt";
		}

		public void SerializeSettings(SettingsData settingsData)
		{
			// The first line starts with the comment character, so reading skips it.
			var settingsText = new List<string>
			{
				"; Tunnel Lords Settings File. If improper input is added or file becomes corrupted, the game will create a new Settings.txt automatically.",
				FormatTextLine(bulletins, settingsData.Bulletins),
				FormatTextLine(fullScreen, settingsData.ResolutionData.FullScreen),
				FormatTextLine(resolutionWidth, settingsData.ResolutionData.ResolutionWidth),
				FormatTextLine(resolutionHeight, settingsData.ResolutionData.ResolutionHeight),
				FormatTextLine(controllerVibrates, settingsData.InputData.ControllerVibrates),
				FormatTextLine(primaryControlInput, settingsData.InputData.PrimaryControlInput.ToString()),
				FormatTextLine(musicMuted, settingsData.MusicData.Muted),
				FormatTextLine(musicVolume, settingsData.MusicData.Volume),
				FormatTextLine(soundMuted, settingsData.SoundData.Muted),
				FormatTextLine(soundVolume, settingsData.SoundData.Volume),
			};

			// File.WriteAllLines replaces any existing file.
			File.WriteAllLines(filename, settingsText);
		}

		public SettingsData DeserializeSettings()
		{
			SettingsData settingsData;

			try
			{
				var settingsDic = new Dictionary<string, string>();

				string[] lines = File.ReadAllLines(filename);
				
				foreach (var line in lines)
				{
					// Only the first character is checked for ';', so a comment indented with
					// spaces is read as a setting line.
					if (!string.IsNullOrWhiteSpace(line) && line[0] != comment)
					{
						string[] keyAndValue = line.Split(sepChar);

						// "MusicVolume: 0.5" splits into "MusicVolume" and " 0.5", which are
						// trimmed to key and value. A line without ':' throws
						// IndexOutOfRangeException, and a repeated key throws from Add; both end
						// in the catch below.
						settingsDic.Add(keyAndValue[0].Trim(), keyAndValue[1].Trim());
					}
				}

				settingsData = PlaceDicIntoSettingsData(settingsDic);
			}
			catch
			{
				Console.WriteLine("Exception while deserializing text settings data.");
				// The defaults are returned and also written back, so the next read finds a valid
				// file.
				settingsData = SettingsData.CreateDefault();

				SerializeSettings(settingsData);
			}

			return settingsData;
		}

		private SettingsData PlaceDicIntoSettingsData(Dictionary<string, string> settingsDic)
		{
			// Starts from a plain new SettingsData, not CreateDefault, so a key missing from the
			// file keeps the constructor's value. Unknown keys are ignored.
			var settingsData = new SettingsData();

			foreach (var dicPair in settingsDic)
			{
				switch (dicPair.Key)
				{
					// Parse failures throw to the catch in DeserializeSettings. Boolean.Parse and
					// this Enum.Parse ignore case, so "true" reads the same as "True".
					case bulletins: settingsData.Bulletins = Boolean.Parse(dicPair.Value); break;
					case fullScreen: settingsData.ResolutionData.FullScreen = Boolean.Parse(dicPair.Value); break;
					case resolutionWidth: settingsData.ResolutionData.ResolutionWidth = Int32.Parse(dicPair.Value); break;
					case resolutionHeight: settingsData.ResolutionData.ResolutionHeight = Int32.Parse(dicPair.Value); break;
					case controllerVibrates: settingsData.InputData.ControllerVibrates = Boolean.Parse(dicPair.Value); break;
					case primaryControlInput: settingsData.InputData.PrimaryControlInput = (InputDevice)Enum.Parse(typeof(InputDevice), dicPair.Value, true); break;
					case musicMuted: settingsData.MusicData.Muted = Boolean.Parse(dicPair.Value); break;
					case soundMuted: settingsData.SoundData.Muted = Boolean.Parse(dicPair.Value); break;
					// float.Parse reads in the current culture, the same one the float ToString
					// uses when writing.
					case musicVolume: settingsData.MusicData.Volume = float.Parse(dicPair.Value); break;
					case soundVolume: settingsData.SoundData.Volume = float.Parse(dicPair.Value); break;
				}
			}

			return settingsData;
		}

		private string FormatTextLine(string setting, string value)
		{
			// ("FullScreen", "False") gives "FullScreen: False".
			return setting + sepChar + space + value;
		}

		private string FormatTextLine(string setting, bool value)
		{
			return FormatTextLine(setting, value.ToString());
		}

		private string FormatTextLine(string setting, int value)
		{
			return FormatTextLine(setting, value.ToString());
		}

		private string FormatTextLine(string setting, float value)
		{
			return FormatTextLine(setting, value.ToString());
		}
	}
}
