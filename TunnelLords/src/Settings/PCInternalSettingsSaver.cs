/*
 * Writes the settings' achievement flags and mined mineral names to a binary file, replacing any
 * existing file.
 */
using System.IO;
using TunnelLords.Persistence;
using TunnelLordsData;

namespace TunnelLords.Settings
{
	class PCInternalSettingsSaver
	{
		private GameBinaryWriter writer;

		public void Save(string filename, SettingsData settingsData)
		{
			using (writer = new GameBinaryWriter(File.Open(filename, FileMode.Create)))
			{
				SaveAchievements(settingsData.AchievementsData);
			}
		}

		private void SaveAchievements(AchievementsData achievementsData)
		{
			// Achievements are written first, then minerals, which is the order
			// PCInternalSettingsLoader reads them.
			writer.WriteDictionary(achievementsData.Achievements, WriteGameAchievementEnum, writer.Write);
			writer.WriteList(achievementsData.MinedMinerals, writer.Write);
		}

		private void WriteGameAchievementEnum(GameAchievement gameAchievement)
		{
			// Each achievement is stored by its enum name, which the loader parses back.
			writer.Write(gameAchievement.ToString());
		}
	}
}
