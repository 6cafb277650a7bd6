using TunnelLordsData;

namespace TunnelLords.Settings
{
	/// <summary>
	/// Stores ID, name, description, achieved text, and icon image information for a steamworks achievement.
	/// </summary>
	public class SteamAchievementData
	{
		public int AchievementID;
		public char m_pchAchievementID;
		public string Name;
		public string Description;
		public string Achieved;
		public int IconImage;
	};

	/// <summary>
	/// Loads empty settings and saves nothing.
	/// </summary>
	public class SteamSettingsSerializer : ISettingsSerializer
	{
		public SettingsData DeserializeSettings() { return new SettingsData(); }

		public void SerializeSettings(SettingsData settingsData) {  }
	}
}
