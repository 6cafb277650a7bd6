/*
 * Stores PC settings in two files in the working directory: a text file for ordinary options,
 * through TextSettingsSerializer, and InternalSettings.bin for achievements.
 */
using System.IO;
using TunnelLordsData;

namespace TunnelLords.Settings
{
	class PCSettingsSerializer : ISettingsSerializer
	{
		private readonly TextSettingsSerializer textSettingsSerializer; 

		private readonly string intenralSettingsPath;
		private readonly SettingsHelper settingsHelper = new SettingsHelper();

		private readonly PCInternalSettingsLoader settingsLoader = new PCInternalSettingsLoader();
		private readonly PCInternalSettingsSaver internalSettingsSaver = new PCInternalSettingsSaver(); 
		
		public PCSettingsSerializer(string gameWindowsWorkingDirectory)
		{
			intenralSettingsPath = gameWindowsWorkingDirectory + @"/InternalSettings.bin";

			textSettingsSerializer = new TextSettingsSerializer(gameWindowsWorkingDirectory);
		}

		public SettingsData DeserializeSettings()
		{
			// Only the binary file's presence is checked. Without it, defaults and fresh
			// achievements are written to both files and then returned.
			if (!File.Exists(intenralSettingsPath))
			{
				SettingsData settingsData = SettingsData.CreateDefault();
				settingsData.AchievementsData = settingsHelper.NewAchievementsData();
				SerializeSettings(settingsData);

				return settingsData;
			}
			else
			{
				SettingsData settingsData = textSettingsSerializer.DeserializeSettings();
				// The text settings are loaded first, then AchievementsData is set from the binary
				// file.
				settingsData.AchievementsData = settingsLoader.Load(intenralSettingsPath);
				return settingsData;
			}
		}

		public void SerializeSettings(SettingsData settingsData)
		{
			try
			{
				textSettingsSerializer.SerializeSettings(settingsData);
				// The binary file is written only if the text write did not throw.
				internalSettingsSaver.Save(intenralSettingsPath, settingsData);
			}
			catch { } //save is not completed if not loaded yet
		}
	}
}
