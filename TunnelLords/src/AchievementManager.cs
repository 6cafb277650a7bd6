/*
 * Tracks which achievements have been earned by listening to game events from the active mine map
 * and drillship state, and raises AchievementEarned through AchievementOccurred when an
 * achievement is first met. Assigning ActiveMineMap or ActiveDrillshipStateInfo moves the shared
 * GameEventOccurred handler from the old source to the new one, so events from a replaced source
 * stop counting. The achievement dictionary and mined-mineral list come from AchievementsData.
 * GetAchievementsData hands back those same objects, so progress updates them in place for saving.
 */
using GameUtilities;
using TunnelLords.Drillship;
using TunnelLords.Map;
using TunnelLordsData;

namespace TunnelLords
{
    class AchievementManager
    {
        /// <summary>
        /// Starts with an empty handler so the event can be raised without a null check, including
        /// from the constructor before anyone subscribes.
        /// </summary>
        public event System.Action<GameEvent> AchievementOccurred = n => { };

        System.Collections.Generic.List<string> minedMinerals;
        /// <summary>
        /// Every GameAchievement checked in GameEventOccurred must be a key here, since the
        /// Dictionary indexer throws KeyNotFoundException for a missing key.
        /// </summary>
        System.Collections.Generic.Dictionary<GameAchievement, bool> achievements;

        public AchievementManager(AchievementsData achievementsData)
        {
            achievements = achievementsData.Achievements;
            minedMinerals = achievementsData.MinedMinerals;

            // If the loaded list already holds two minerals, AllMineralsMined is marked true here;
            // only the default empty handler can be attached at this point, so no outside listener
            // sees that event.
            checkAllMineralsMined();
        }

        public MineMap ActiveMineMap
        {
            get { return activeMineMap; }
            set
            {
                // The same-instance check stops a double subscription when the same map is
                // assigned again.
                if (activeMineMap == value) return;

                if (activeMineMap != null) activeMineMap.GameEventOccurred -= GameEventOccurred;

                activeMineMap = value;

                if (activeMineMap != null) activeMineMap.GameEventOccurred += GameEventOccurred;
            }
        }

        public DrillshipStateInfo ActiveDrillshipStateInfo
        {
            get { return activeDrillshipStateInfo; }
            set
            {
                if (activeDrillshipStateInfo == value) return;

                if (activeDrillshipStateInfo != null) activeDrillshipStateInfo.GameEventOccurred -= GameEventOccurred;

                activeDrillshipStateInfo = value;

                if (activeDrillshipStateInfo != null) activeDrillshipStateInfo.GameEventOccurred += GameEventOccurred;
            }
        }

        public AchievementsData GetAchievementsData()
        {
            return new AchievementsData()
            {
                Achievements = this.achievements,
                MinedMinerals = this.minedMinerals,
            };
        }

        MineMap activeMineMap;
        DrillshipStateInfo activeDrillshipStateInfo;
        /// <summary>
        /// Each event completes at most one achievement: the chain stops at the first branch whose
        /// achievement is still false and whose event type matches. A MineralMined event is only
        /// recorded while AllMineralsMined is still false.
        /// </summary>
        void GameEventOccurred(GameEvent gameEvent)
        {
            if (!achievements[GameAchievement.MaxDepthReached] && gameEvent is MaxDepthReachedEvent)
            {
                completeAchievement(GameAchievement.MaxDepthReached);
            } else if (!achievements[GameAchievement.FirstBulletinCompleted] && gameEvent is BulletinCompletedEvent)
            {
                completeAchievement(GameAchievement.FirstBulletinCompleted);
            } else if (!achievements[GameAchievement.FirstUpgradePurchased] && gameEvent is UpgradePurchasedEvent)
            {
                completeAchievement(GameAchievement.FirstUpgradePurchased);
            } else if (!achievements[GameAchievement.UpgradesMaxed] && gameEvent is AllUpgradesCompletedEvent)
            {
                completeAchievement(GameAchievement.UpgradesMaxed);
            } else if (!achievements[GameAchievement.RocketLaunched] && gameEvent is RocketLaunchedEvent)
            {
                completeAchievement(GameAchievement.RocketLaunched);
            } else if (!achievements[GameAchievement.AllMineralsMined] && gameEvent is MineralMined)
            {
                addMinedMineral((gameEvent as MineralMined).MineralName);
            }
        }

        void addMinedMineral(string mineralName)
        {
            // Duplicates are skipped, so the count is the number of distinct mineral names.
            if(!minedMinerals.Contains(mineralName))
            {
                minedMinerals.Add(mineralName);
            }

            checkAllMineralsMined();
        }

        void checkAllMineralsMined()
        {
            // Completion needs exactly two distinct names: after "a" the count is 1 and nothing
            // happens; adding "b" makes it 2 and completes AllMineralsMined.
            int mineralTypesPresent = 2;
            if (minedMinerals.Count == mineralTypesPresent) completeAchievement(GameAchievement.AllMineralsMined);
        }

        void completeAchievement(GameAchievement achievement)
        {
            // Handlers run before the flag is set, so during the callback the achievement still
            // reads as not earned.
            AchievementOccurred(new AchievementEarned(achievement));
            achievements[achievement] = true;
        }
    }
}
