/*
 * Holds the drillship's lasting state: health, fuel, money, temperature, carried minerals,
 * installed part names and their limits. It is built from a DrillshipData and written back by
 * PrepareSavedata. Adding, removing, selling and reducing minerals also update the shared
 * CargoGaugeManager, which the constructor clears, resizes and refills from the saved name order.
 * Part changes update the matching limit, refill health or fuel for hulls and tanks, and raise
 * GameEventOccurred through completeUpgrade. Cheat mode blocks damage and every fuel change, and
 * fills the hold with fixed amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TunnelLords.Screens;
using TunnelLordsData;
using Microsoft.Xna.Framework;


namespace TunnelLords.Drillship
{
    /// <summary>
    /// Contains all the variables that chenge when the UI is requested or data is saved.
    /// </summary>
    class DrillshipStateInfo
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check.
        /// </summary>
        public event Action<GameUtilities.GameEvent> GameEventOccurred = n => { };

        readonly CargoGaugeManager cargoGaugeManager;

        /// <summary>
        /// Maps a mineral name to the count held. This is the same dictionary instance that came
        /// from the loaded data, and both Minerals and PrepareSavedata hand out this reference.
        /// </summary>
        readonly Dictionary<string, int> minerals;

        /// <summary>
        /// Kept as a float so fractional damage builds up between frames; CurrentHealth truncates
        /// it.
        /// </summary>
        float currentHealth;

        int maxHealth;

        float currentFuel;

        int maxFuel;

        int money;

        string fuelTankName;

        string hullName;

        string cargoHoldName;

        string radiatorName;

        int maxCargoAmount;

        float repairPurchaseMultiplier;

        float fuelPurchaseMultiplier;

        /// <summary>
        /// Radiators add to this value instead of replacing it.
        /// </summary>
        float coolingMultiplier;

        int availableUpgradeTier;

        int maxDepth;

        bool isCheatMode;

        int maxPressureDepth;

        int maxTemp;

        /// <summary>
        /// Not read from the loaded data and not written by PrepareSavedata, so it starts at 0 each
        /// time this object is built.
        /// </summary>
        float currentTemp;

        static int ClampInt(int newValue, int minValue, int maxValue)
        {
            return (int)MathHelper.Clamp((float)newValue, minValue, maxValue);
        }

        public DrillshipStateInfo(TunnelLordsData.DrillshipData drillshipData, CargoGaugeManager cargoGaugeManager)
        {
            this.cargoGaugeManager = cargoGaugeManager;
            // A null mineral table becomes an empty one, so lookups and sums never meet null.
            if (drillshipData.Minerals == null)
            {
                minerals = new Dictionary<string, int>();
            }
            else
            {
                minerals = drillshipData.Minerals;
            }
            this.currentHealth = drillshipData.CurrentHealth;
            this.maxHealth = drillshipData.MaxHealth;
            this.currentFuel = drillshipData.CurrentFuel;
            this.maxFuel = drillshipData.MaxFuel;
            this.money = drillshipData.Money;
            this.maxPressureDepth = drillshipData.MaxPressure;
            this.maxTemp = drillshipData.MaxTemperature;
            this.maxDepth = drillshipData.MaxDepth;
            this.maxCargoAmount = drillshipData.MaxCargoAmount;
            this.hullName = drillshipData.HullName;
            this.fuelTankName = drillshipData.FuelTankName;
            cargoHoldName = drillshipData.CargoHoldName;
            radiatorName = drillshipData.RadiatorName;
            this.fuelPurchaseMultiplier = drillshipData.FuelPurhcaseMultiplier;
            this.repairPurchaseMultiplier = drillshipData.RepairPurchaseMultiplier;
            this.coolingMultiplier = drillshipData.CoolingMultiplier;

            // The gauge is emptied and resized before the saved cargo names are added, in that
            // order.
            cargoGaugeManager.RemoveAllCargo();
            cargoGaugeManager.ChangeMaxCargo(maxCargoAmount);
            cargoGaugeManager.AddCargo(drillshipData.MineralNamesInOrder);

            this.availableUpgradeTier = drillshipData.AvailableUpgradeTier;
        }

        public float RepairPurchaseMultiplier
        {
            get
            {
                return repairPurchaseMultiplier;
            }
            set
            {
                repairPurchaseMultiplier = value;
            }
        }

        public float FuelPurchaseMultiplier
        {
            get
            {
                return fuelPurchaseMultiplier;
            }
            set
            {
                fuelPurchaseMultiplier = value;
            }
        }

        public float CoolingMultiplier
        {
            get 
            {
                return coolingMultiplier;
            }
        }

        public int AvailableUpgradeTier
        {
            get
            {
                return availableUpgradeTier;
            }
            set
            {
                availableUpgradeTier = value;
            }
        }

        public int MaxPressureDepth
        {
            get
            {
                return this.maxPressureDepth;
            }
        }

        public int MaxTemperature
        {
            get
            {
                return this.maxTemp;
            }
        }

        public float CurrentTemperature
        {
            get
            {
                return currentTemp;
            }
            set
            {
                currentTemp = value;
                // Clamped below at 0 only; there is no upper clamp here.
                if (currentTemp < 0)
                {
                    currentTemp = 0;
                }
            }
        }
        
        public string HullName
        {
            get
            {
                return hullName;
            }
        }

        public string FuelTankName
        {
            get
            {
                return fuelTankName;
            }
        }

        public string CargoHoldName
        {
            get
            {
                return cargoHoldName;
            }
        }

        public string RadiatorName
        {
            get
            {
                return radiatorName;
            }
        }

        public bool IsDead
        {
            get
            {
                // An exact comparison works because ChangeHealth and ChangeFuel clamp to 0, so an
                // overshoot lands exactly on 0.
                return (currentFuel == 0 || this.currentHealth == 0);
            }
        }

        public int Money
        {
            get
            {
                return money;
            }
        }

        public int MaxHealth
        {
            get
            {
                return this.maxHealth;
            }
        }

        public int CurrentHealth
        {
            get
            {
                // Truncates, so a health of 12.9 reads as 12.
                return (int)this.currentHealth;
            }
        }

        public float PercentHealthRemaining
        {
            get
            {
                // Float division, so a health of 45 out of 60 gives 75; a maxHealth of 0 yields
                // Infinity or NaN rather than an exception.
                return (currentHealth / maxHealth) * 100;
            }
        }

        public int MaxFuel
        {
            get
            {
                return this.maxFuel;
            }
        }


        public float CurrentFuel
        {
            get
            {
                return currentFuel;
            }
        }

        public float PercentFuelRemaining
        {
            get
            {
                return (currentFuel / maxFuel) * 100;
            }
        }

        public float AmountFuelDepleted
        {
            get
            {
                return this.MaxFuel - this.CurrentFuel;
            }
        }

        public int AmountHealthLost
        {
            get
            {
                // Uses the truncated health, so a max of 100 with 99.5 remaining gives 1.
                return MaxHealth - CurrentHealth;
            }
        }

        public int MaxCargoAmount
        {
            get
            {
                return maxCargoAmount;
            }
        }

        public float PercentMaxCargo
        {
            get
            {
                // The cast prevents integer division, so 15 of 20 gives 75 rather than 0.
                return ((float)CargoAmount / maxCargoAmount) * 100;
            }
        }

        public int CargoAmount
        {
            get
            {
                // Recomputed from the dictionary on every call, so it always reflects the current
                // counts.
                int total = 0;
                foreach (KeyValuePair<string, int> mineral in minerals)
                {
                    total += mineral.Value;
                }
                return total;
            }
        }

        public bool RadioactiveCargo
        {
            get
            {
                // Only the presence of the key is tested, not its count.
                foreach (var mineral in minerals)
                {
                    if (mineral.Key == "Uranium" ||
                        mineral.Key == "Plutonium")
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Turning cheat mode off leaves the minerals as they are. Turning it on replaces them with
        /// fixed amounts totalling 1630 without touching the cargo gauge, so AddMineral refuses new
        /// pickups while that total is at or above MaxCargoAmount.
        /// </summary>
        public void ToggleCheatMode()
        {
            if (isCheatMode)
            {
                isCheatMode = false;
            }
            else
            {
                isCheatMode = true;
                minerals.Clear();
                minerals.Add("Iron", 200);
                minerals.Add("Copper", 200);
                minerals.Add("Silver", 200);
                minerals.Add("Gold", 100);
                minerals.Add("Titanium", 500);
                minerals.Add("Ruby", 100);
                minerals.Add("Diamond", 100);
                minerals.Add("Emerald", 200);
                minerals.Add("Uranium", 10);
                minerals.Add("Plutonium", 20);
            }
        }

        public int MaxDepth
        {
            get
            {
                return maxDepth;
            }
        }

        public Dictionary<string, int> Minerals
        {
            get
            {
                return this.minerals;
            }
        }

        public int MineralAmount(string mineral)
        {
            // A name that is not held counts as 0 instead of throwing.
            if (minerals.ContainsKey(mineral))
            {
                return minerals[mineral];
            }
            return 0;
        }

        public bool AddMineral(string name)
        {
            // When the hold is full, the method returns false and changes nothing.
            if (CargoAmount >= MaxCargoAmount)
            {
                return false;
            }
            if (minerals.ContainsKey(name))
            {
                minerals[name] += 1;
            }
            else
            {
                minerals.Add(name, 1);
            }
            cargoGaugeManager.AddCargo(name);
            return true;
        }

        public void RemoveMineral(string name)
        {
            // The name must be held, because the indexer throws otherwise. The full count goes to
            // the gauge before the entry is dropped.
            cargoGaugeManager.RemoveCargo(name, minerals[name]);
            minerals.Remove(name);
        }

        public void RemoveOneOfMineral(string name)
        {
            cargoGaugeManager.RemoveCargo(name, 1);
            // An entry is removed once its count reaches zero, so held names keep positive counts
            // here.
            minerals[name]--;
            if (minerals[name] == 0)
            {
                minerals.Remove(name);
            }
        }

        public void SellAllMinerals(int value)
        {
            // The caller supplies the total value; money is credited before the hold is emptied.
            ChangeMoney(value);
            RemoveAllMinerals();
        }

        /// <summary>
        /// Removes mineral from list and adds value to money.
        /// </summary>
        public void SellMineral(string name, int value)
        {
            ChangeMoney(value);
            RemoveMineral(name);
        }

        public void SellOneMineral(string name, int value)
        {
            ChangeMoney(value);
            RemoveOneOfMineral(name);
        }

        /// <returns>The value to give the player if they are buning the mineral.</returns>
        public int ReduceMineralIfPossible(string mineralName, int maxReduction)
        {
            int change = 0;
            if (!minerals.ContainsKey(mineralName))
            {
                return change;
            }
            // For example, holding 5 with a maximum of 3 leaves 2 and returns 3, while holding 2
            // with a maximum of 3 removes the entry and returns 2. A name that is not held returns
            // 0 and leaves the gauge alone.
            if (minerals[mineralName] > maxReduction)
            {
                change = maxReduction;
                minerals[mineralName] -= change;
            }
            else
            {
                change = minerals[mineralName];
                minerals.Remove(mineralName);
            }
            cargoGaugeManager.RemoveCargo(mineralName, change);
            return change;
        }

        public void ChangeMineralQuantity(string name, int amount)
        {
            // The name must already be a key, or the indexer throws. Only the dictionary changes
            // here, not the gauge.
            minerals[name] += amount;
        }

        public void RemoveAllMinerals()
        {
            cargoGaugeManager.RemoveAllCargo();
            minerals.Clear();
        }

        public void ChangeHealth(float amount)
        {
            // Cheat mode blocks damage only; healing still applies.
            if (isCheatMode && amount < 0)
            {
                return;
            }
            // Clamped to the range 0 to maxHealth, then rounded up on gains. For example, 40.3
            // plus 10 gives 50.3 and then 51. Because maxHealth is an integer, rounding up can
            // never exceed it.
            currentHealth = MathHelper.Clamp(this.currentHealth + amount, 0, maxHealth);
            if (amount > 0)
            {
                currentHealth = (float)Math.Ceiling(currentHealth);
            }
        }

        public void ChangeFuel(float amount)
        {
            // Unlike ChangeHealth, cheat mode blocks refuelling as well as fuel use.
            if (isCheatMode)
            {
                return;
            }
            currentFuel = MathHelper.Clamp(currentFuel + amount, 0, maxFuel);
            if (amount > 0)
            {
                currentFuel = (float)Math.Ceiling(currentFuel);
            }
        }

        public void ChangeMoney(int amount)
        {
            // Money never goes negative: 50 minus 80 leaves 0.
            money += amount;
            if (money < 0)
            {
                money = 0;
            }
        }

        public void ChangeHull(TunnelLordsData.DrillshipUpgrades.HullData hullData)
        {
            hullName = hullData.Name;
            this.maxHealth = hullData.MaxHealth;
            // Installing a hull also repairs the ship fully.
            this.currentHealth = maxHealth;

            completeUpgrade(hullData);
        }

        public void ChangeFuelTank(TunnelLordsData.DrillshipUpgrades.FuelTankData fuelTankData)
        {
            fuelTankName = fuelTankData.Name;
            maxFuel = fuelTankData.MaxFuel;
            // Installing a tank also fills it.
            currentFuel = maxFuel;

            completeUpgrade(fuelTankData);
        }

        public void ChangeCargoHold(TunnelLordsData.DrillshipUpgrades.CargoHoldData cargoHoldData)
        {
            cargoHoldName = cargoHoldData.Name;
            this.maxCargoAmount = cargoHoldData.HoldSpace;
            cargoGaugeManager.ChangeMaxCargo(maxCargoAmount);

            completeUpgrade(cargoHoldData);
        }

        public void ChangeRadiator(TunnelLordsData.DrillshipUpgrades.RadiatorData radiatorData)
        {
            radiatorName = radiatorData.Name;
            // Added to the running total, so each radiator bought raises cooling further.
            coolingMultiplier += radiatorData.CoolingRateBoost;

            completeUpgrade( radiatorData);
        }

        public void Update(GameTime gameTime, int depth)
        {
            // Keeps the deepest depth reached so far.
            if (maxDepth < depth)
            {
                maxDepth = depth;
            }
        }

        public TunnelLordsData.DrillshipData PrepareSavedata()
        {
            // Minerals is passed by reference, so later changes to this object's dictionary also
            // appear in the returned data.
            return new TunnelLordsData.DrillshipData()
            {
                AvailableUpgradeTier = availableUpgradeTier,
                CargoHoldName = cargoHoldName,
                // Rounded up, so a ship left with less than one unit is still alive when loaded.
                CurrentFuel = (int)Math.Ceiling(currentFuel),
                CurrentHealth = (int)Math.Ceiling(currentHealth),
                FuelTankName = fuelTankName,
                FuelPurhcaseMultiplier = fuelPurchaseMultiplier,
                HullName = hullName,
                RadiatorName = radiatorName,
                MaxCargoAmount = maxCargoAmount,
                MaxFuel = maxFuel,
                MaxHealth = maxHealth,
                MaxPressure = maxPressureDepth,
                MaxTemperature = maxTemp,
                Minerals = minerals,
                Money = money,
                RepairPurchaseMultiplier = repairPurchaseMultiplier,
                MaxDepth = maxDepth,
                CoolingMultiplier = coolingMultiplier,
                MineralNamesInOrder = cargoGaugeManager.GetCargoNamesInOrder(),
            };
        }

        void completeUpgrade(TunnelLordsData.DrillshipUpgrades.UpgradeData upgradeData)
        {
            GameEventOccurred(new UpgradePurchasedEvent(upgradeData));
            // Compares exact part names. The completion event is raised again on every later
            // upgrade for as long as all four names match.
            if (HullName == "Ablative" && cargoHoldName == "Gigantic" && FuelTankName == "Pressurized" && RadiatorName == "Regenerative")
            {
                GameEventOccurred(new AllUpgradesCompletedEvent());
            }
        }
    }
}
