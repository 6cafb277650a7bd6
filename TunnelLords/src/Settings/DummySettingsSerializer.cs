/*
 * Returns default settings with every achievement unearned on each read, and discards anything
 * passed in to be saved.
 */
using TunnelLordsData;

namespace TunnelLords.Settings
{
	public class DummySettingsSerializer : ISettingsSerializer
	{
		SettingsHelper settingsHelper = new SettingsHelper();

		public SettingsData DeserializeSettings()
		{
			SettingsData settingsData = SettingsData.CreateDefault();
			settingsData.AchievementsData = settingsHelper.NewAchievementsData();

			return settingsData;
		}

		public void SerializeSettings(SettingsData settingsData)
		{
		}
	}
}
