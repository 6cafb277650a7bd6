/*
 * Holds a drillship's running state: health, fuel, cargo capacity, money and pressure and
 * temperature limits, along with the names of the installed hull, fuel tank, cargo hold and
 * radiator. It also stores the repair, fuel-purchase and cooling multipliers, the upgrade tier and
 * the greatest depth. Minerals maps each name to an int, and MineralNamesInOrder lists names
 * separately; nothing shown keeps the two in step.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace TunnelLordsData
{
    public class DrillshipData
    {
        public int MaxHealth { get; set; }

        public int CurrentHealth { get; set; }

        public int MaxFuel { get; set; }

        public int CurrentFuel { get; set; }

        public int MaxCargoAmount { get; set; }

        public int Money { get; set; }

        public int MaxPressure { get; set; }
        
        public int MaxTemperature { get; set; }

        public String HullName { get; set; }

        public String FuelTankName { get; set; }

        public String CargoHoldName { get; set; }

        public String RadiatorName { get; set; }

        public float RepairPurchaseMultiplier { get; set; }

        public float FuelPurhcaseMultiplier { get; set; }

        public float CoolingMultiplier { get; set; }

        public int AvailableUpgradeTier { get; set; }

        public int MaxDepth { get; set; }

        public Dictionary<String, int> Minerals { get; set; }

        public String[] MineralNamesInOrder { get; set; }
    }
}
