/*
 * Creates fresh achievement data with every GameAchievement value marked false and an empty list
 * of mined minerals.
 */
using System;
using System.Collections.Generic;
using TunnelLordsData;

namespace TunnelLords.Settings
{
	class SettingsHelper
	{
		public AchievementsData NewAchievementsData()
		{
			var achievementsDic = new Dictionary<GameAchievement, bool>();

			foreach (GameAchievement achievement in Enum.GetValues(typeof(GameAchievement)))
			{
				achievementsDic.Add(achievement, false);
			}

			return new AchievementsData {Achievements = achievementsDic, MinedMinerals = new List<string>()};
		}
	}
}
