/*
 * Describes the next purchasable upgrade for one drillship part in a table: its name, purpose
 * text, cost and the stat it raises. Upgrade tables for hull, fuel tank, cargo hold and radiator
 * are loaded from content once, in the constructor. The next upgrade for a part is the cheapest
 * entry that costs more than the part the drillship has now, unless that part already sits at the
 * drillship's available tier. Initialize must run before Update or any GetNext method, since they
 * read the drillship's current part names. Update receives the highlighted menu command and
 * rebuilds the table for that part.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameUtilities.UserInterface;
using TunnelLords.Drillship;
using TunnelLordsData.DrillshipUpgrades;
using GameUtilities;

namespace TunnelLords.Screens
{
    internal class UpgradeDetails
    {
        /// <summary>
        /// N2 adds group separators and two decimals; for example, 1500 becomes "1,500.00" under an
        /// English culture.
        /// </summary>
        private const string moneyStringFormat = "{0:N2}";

        private readonly string hullInfo = "Protects you from various hazards.";

        private readonly string fuelInfo = "Increase your time in the mine.";

        private readonly string cargoInfo = "Bring more treasure to the surface each trip.";

        private readonly string radiatorInfo = "Provides more effective cooling while drilling and from ambient temperature rise.";

        private readonly string hullDescriptor = "Increases max hull points (HP) by ";

        private readonly string fuelDescriptor = "Increases max fuel in liters by ";

        private readonly string cargoDescriptor = "Increases max cargo by ";

        private readonly string radiatorDescriptor = "Increases cooling rate by ";

        /// <summary>
        /// These four strings are the menu item text in UpgradeScreen and also the commands Update
        /// matches against, so changing one changes both.
        /// </summary>
        public readonly string UpgradeHull = "Upgrade Hull";

        public readonly string UpgradeFuel = "Upgrade Fuel Tank";

        public readonly string UpgradeCargo = "Upgrade Cargo Hold";

        public readonly string UpgradeRadiator = "Upgrade Radiator";

        private DrillshipStateInfo drillshipInfo;

        private StringTable detailsTable;

        private Dictionary<string, HullData> hullDic;

        private Dictionary<string, FuelTankData> fuelDic;

        private Dictionary<string, CargoHoldData> cargoDic;

        private Dictionary<string, RadiatorData> radiatorDic;

        public UpgradeDetails(ContentManager content, SpriteFont font)
        {
            // Rows 0 to 3 of column 0 hold the name, purpose text, cost and stat descriptor.
            detailsTable = new StringTable(1);
            detailsTable.DataFont = font;

            hullDic = content.Load<Dictionary<string, HullData>>(@"Upgrades/HullData");
            fuelDic = content.Load<Dictionary<string, FuelTankData>>(@"Upgrades/FuelTankData");
            cargoDic = content.Load<Dictionary<string, CargoHoldData>>(@"Upgrades/CargoHoldData");
            radiatorDic = content.Load<Dictionary<string, RadiatorData>>(@"Upgrades/RadiatorData");
        }

        public Vector2 Position
        {
            set
            {
                detailsTable.Position = value;
            }
        }

        public float LayerDepth
        {
            set
            {
                detailsTable.LayerDepth = value;
            }
        }

        /// <summary>
        /// Shows the hull details first and sizes the cells here; Update does not recompute the
        /// cell sizes.
        /// </summary>
        public void Initialize(DrillshipStateInfo drillshipInfo)
        {
            this.drillshipInfo = drillshipInfo;
            updateHullDetails();
            detailsTable.CalcCellDimensions();
        }

        public HullData GetNextHullData()
        {
            return nextUpgradeData(hullDic, drillshipInfo.HullName);
        }

        public FuelTankData GetNextFuelData()
        {
            return nextUpgradeData(fuelDic, drillshipInfo.FuelTankName);
        }

        public CargoHoldData GetNextCargoHoldData()
        {
            return nextUpgradeData(cargoDic, drillshipInfo.CargoHoldName);
        }

        public RadiatorData GetNextRadiatorData()
        {
            return nextUpgradeData(radiatorDic, drillshipInfo.RadiatorName);
        }

        /// <summary>
        /// Column 0 is cleared first, so a null or unmatched command leaves the table blank.
        /// </summary>
        public void Update(string command)
        {
            detailsTable.ClearColumn(0);
            if (command == null)
            {
                return;
            }

            if (command == UpgradeHull)
            {
                updateHullDetails();
            }
            else if (command == UpgradeFuel)
            {
                updateFuelDetails();
            }
            else if (command == UpgradeCargo)
            {
                updateCargoDetails();
            }
            else if (command == UpgradeRadiator)
            {
                updateRadiatorDetails();
            }
        }

        public void Draw(SpriteBatch batch)
        {
            detailsTable.Draw(batch);
        }

        private void updateHullDetails()
        {
            var nextHull = GetNextHullData();
            // The 0 fallback only keeps the string building valid; when there is no next upgrade,
            // updateUpgradeDetails does not use the descriptor.
            var hullDisplay = nextHull == null ? 0 : nextHull.MaxHealth;
            updateUpgradeDetails(nextHull, hullInfo, hullDescriptor + hullDisplay);
        }

        private void updateFuelDetails()
        {
            var nextFuel = GetNextFuelData();
            var fuelDisplay = nextFuel == null ? 0 : nextFuel.MaxFuel;
            updateUpgradeDetails(nextFuel, fuelInfo, fuelDescriptor + fuelDisplay);
        }

        private void updateCargoDetails()
        {
            var nextCargoHold = GetNextCargoHoldData();
            var cargoDisplay = nextCargoHold == null ? 0 : nextCargoHold.HoldSpace;
            updateUpgradeDetails(nextCargoHold, cargoInfo, cargoDescriptor + cargoDisplay);
        }

        private void updateRadiatorDetails()
        {
            var nextRadiator = GetNextRadiatorData();
            var radiatorDisplay = nextRadiator == null ? 0 : nextRadiator.CoolingRateBoost;
            updateUpgradeDetails(nextRadiator, radiatorInfo, radiatorDescriptor + radiatorDisplay);
        }

        /// <summary>
        /// When there is no next upgrade only row 0 is written, and it holds the maximum-upgrade
        /// message.
        /// </summary>
        private void updateUpgradeDetails(UpgradeData data, string info, string descriptor)
        {
            if (data == null)
            {
                detailsTable.AddData(0, 0, "Maximum upgrade reached!");
            }
            else
            {
                var cost = @"Cost: $" +
                           UIHelper.ReplaceNoBreakSpaces(string.Format(moneyStringFormat, data.Cost));

                detailsTable.AddData(0, 0, data.Name);
                detailsTable.AddData(1, 0, info);
                detailsTable.AddData(2, 0, cost);
                detailsTable.AddData(3, 0, descriptor);
            }
        }

        /// <summary>
        /// The dictionary lookup throws KeyNotFoundException if the current part name is not a key.
        /// The method returns null when the current part's tech level equals the drillship's
        /// available tier. Otherwise it picks the cheapest entry with a strictly higher cost: with
        /// costs 0, 500 and 1200 and the current part at 500, it returns the 1200 entry, and at
        /// 1200 it returns null. Entries that cost the same as the current part are skipped, and
        /// candidates' tech levels are not compared.
        /// </summary>
        private T nextUpgradeData<T>(Dictionary<string, T> upgradeDic, string currentKey) where T : UpgradeData
        {            
            var current = upgradeDic[currentKey];
            T nextData = null;

            if (current.TechLevel == drillshipInfo.AvailableUpgradeTier)
            {
                return null;
            }

            foreach (var data in upgradeDic.Values)
            {
                if (data.Cost <= current.Cost)
                {
                    continue;
                }

                if (nextData == null || nextData.Cost > data.Cost)
                {
                    nextData = data;
                }
            }

            return nextData;
        }
    }
}
