/*
 * Picks one settings serializer for the platform at construction and sends every read and write
 * through it. Achievement managers are built from freshly read settings.
 */
using TunnelLords.Drillship;
using TunnelLords.Map;
using TunnelLordsData;

namespace TunnelLords.Settings
{
	class SettingsManager
	{
		private readonly BuildPlatform buildPlatform;
		private readonly ISettingsSerializer settingsSerializer;

		public SettingsManager(BuildPlatform buildPlatform, string gameWindowsWorkingDirectory)
		{
			this.buildPlatform = buildPlatform;
			settingsSerializer = InitializeSerializer(buildPlatform, gameWindowsWorkingDirectory);
		}

		public AchievementManager InitializeAchievementManager(MineMap mineMap, DrillshipStateInfo drillshipStateInfo)
		{
			// Settings are read anew on each call; on PC this can create the settings files if
			// they are absent.
			AchievementsData achievementsData = DeserializeSettings().AchievementsData;

			return new AchievementManager(achievementsData)
			{
				ActiveMineMap = mineMap,
				ActiveDrillshipStateInfo = drillshipStateInfo
			};
		}

		public void SerializeSettings(SettingsData settingsData)
		{
			settingsSerializer.SerializeSettings(settingsData);
		}

		public SettingsData DeserializeSettings()
		{
			return settingsSerializer.DeserializeSettings();
		}

		private ISettingsSerializer InitializeSerializer(BuildPlatform buildPlatform, string gameWindowsWorkingDirectory)
		{
			// Steam is checked first, so a platform reporting both Steam and generic PC uses the
			// Steam serializer. Any other platform gets the dummy.
			if (buildPlatform.SteamworksAvailable())
				return new SteamSettingsSerializer();
			if (buildPlatform.GenericPC())
				return new PCSettingsSerializer(gameWindowsWorkingDirectory);

			return new DummySettingsSerializer();
		}
	}
}
