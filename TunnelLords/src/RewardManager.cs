/*
 * Applies the effect of a completed reward, named by its key, to the mine map and the drillship's
 * state. Building rewards swap town tiles for a 3 by 3 building and may place a signpost, upgrades
 * set fixed price multipliers or the upgrade tier, and rocket keys place or launch the rocket.
 * Every call ends by completing the current bulletin.
 */
using GameUtilities.Sound;
using Microsoft.Xna.Framework;
using TunnelLords.Drillship;
using TunnelLords.Map;

namespace TunnelLords
{
    class RewardManager
    {
        private readonly MusicManager musicManager;
        private readonly MineMap map;
        private readonly DrillshipStateInfo drillshipStateInfo;

        public RewardManager(MineMap map, DrillshipStateInfo drillshipStateInfo, bool rocketBuilt, MusicManager musicManager)
        {
            this.musicManager = musicManager;
            this.map = map;
            this.drillshipStateInfo = drillshipStateInfo;
            // Restores the rocket on the map when the loaded game already has one built.
            if(rocketBuilt)
                addRocket();
        }

        public void AccomplishReward(string rewardKey)
        {
            // Unknown keys change nothing here, but the bulletin is still completed below.
            switch (rewardKey)
            {
                case "BuildFactory":
                    map.ChangeTileSet("Factory", new Point(11, map.TownLevel - 2), 3, 3);
                    map.ChangeTile("Signpost", new Point(6, map.TownLevel));
                    break;
                case "UpgradeGarage1":
                    // Multipliers and tiers are set to fixed values, not reduced from the current
                    // one, so repeating a key gives the same result.
                    drillshipStateInfo.RepairPurchaseMultiplier = 0.9f;
                    break;
                case "UpgradeGarage2":
                    drillshipStateInfo.RepairPurchaseMultiplier = 0.8f;
                    break;
                case "BuildLaboratory":
                    drillshipStateInfo.AvailableUpgradeTier = 2;
                    map.ChangeTileSet("Lab", new Point(5, map.TownLevel - 2), 3, 3);
                    map.ChangeTile("Signpost", new Point(27, map.TownLevel));
                    break;
                case "UpgradeLab1":
                    drillshipStateInfo.AvailableUpgradeTier = 3;
                    break;
                case "UpgradeLab2":
                    drillshipStateInfo.AvailableUpgradeTier = 4;
                    break;
                case "BuildPowerPlant":
                    map.ChangeTileSet("NuclearPlant", new Point(26, map.TownLevel - 2), 3, 3);
                    drillshipStateInfo.FuelPurchaseMultiplier = 0.9f;
                    map.ChangeTile("Signpost", new Point(16, map.TownLevel));
                    break;
                case "UpgradeNuclearPowerPlant":
                    drillshipStateInfo.FuelPurchaseMultiplier = 0.8f;
                    break;
                case "BuildSpacePort":
                    map.ChangeTileSet("Spaceport", new Point(14, map.TownLevel - 2), 3, 3);
                    // Building the spaceport also credits the drillship with 250000 money.
                    drillshipStateInfo.ChangeMoney(250000);
                    break;
                case "BuildRocket":
                    addRocket();
                    break;
                case "LaunchRocket":
                    map.LaunchRocket(calculateTakeoffWaitTime());
                    break;

                case "CheatLaunchRocket":
                    map.LaunchRocket(3f);
                    break;
            }
            map.CompleteBulletin();
        }

        private void addRocket()
        {
            map.AddRocket(new Point(17, map.TownLevel - 2));
        }

        /// <summary>
        /// Wait passed to LaunchRocket: 27 normally, 4 when the music is muted; the cheat key
        /// passes 3 directly.
        /// </summary>
        private int calculateTakeoffWaitTime()
        {
            var waitTime = 27; 
            if (musicManager.Muted)
                waitTime = 4;
            return waitTime;
        }
    }
}
