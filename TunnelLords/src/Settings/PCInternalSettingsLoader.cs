/*
 * Reads achievement flags and mined mineral names from the binary file written by
 * PCInternalSettingsSaver, in the same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TunnelLords.Persistence;
using TunnelLordsData;

namespace TunnelLords.Settings
{
	class PCInternalSettingsLoader
	{
		private GameBinaryReader reader;

		public AchievementsData Load(string path)
		{
			// A missing file gives null, not empty data.
			if (!File.Exists(path)) return null;

			// The reader field is set here and used by the helpers below, so they work only inside
			// this block.
			using (reader = new GameBinaryReader(File.Open(path, FileMode.Open)))
			{
				return LoadAchievementsData();
			}
		}

		private AchievementsData LoadAchievementsData()
		{
			var achievementsDic = ReadAchievementsDic();

			return new AchievementsData { Achievements = achievementsDic, MinedMinerals = reader.ReadList(reader.ReadString) };
		}

		private Dictionary<GameAchievement, bool> ReadAchievementsDic()
		{
			var achievementsDic = new Dictionary<GameAchievement, bool>();

			try
			{
				var serializedDic = reader.ReadDicWithStringKey(reader.ReadString, reader.ReadBoolean);

				foreach (var dicPair in serializedDic)
				{
					// A name no longer in the enum is skipped; the others are kept.
					GameAchievement achievement;
					// Names are matched case-insensitively.
					if (Enum.TryParse(dicPair.Key, true, out achievement))
						achievementsDic.Add(achievement, dicPair.Value);
				}

				return achievementsDic;
			}
			catch
			{
				// Any failure while reading the dictionary gives an empty one. The mineral list
				// read that follows is outside this try.
				return new Dictionary<GameAchievement, bool>();
			}
		}
	}
}
