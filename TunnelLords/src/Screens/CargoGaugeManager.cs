/*
 * Keeps a cargo gauge's colored intervals in step with mineral names, using the mineral dictionary
 * to map each name to a color and back again. Names added before a gauge is attached are held
 * until AddCargoGauge flushes them. Every other member needs the gauge attached first.
 */
using GameUtilities.UserInterface;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace TunnelLords.Screens
{
	class CargoGaugeManager
	{
		private readonly Dictionary<string, Mineral> mineralDic;
		private HorizontalStretchGauge cargoGauge;
		/// <summary>
		/// Only the latest batch added before a gauge exists is held, so a second early call
		/// replaces the first.
		/// </summary>
		private string[] namesWaitingOnGauge;

		public CargoGaugeManager(Dictionary<string, Mineral> mineralDic)
		{
			this.mineralDic = mineralDic;
		}

		public void AddCargoGauge(HorizontalStretchGauge cargoGauge)
		{
			this.cargoGauge = cargoGauge;

			// With nothing pending, this passes null and AddCargo returns at once.
			AddCargo(namesWaitingOnGauge);
			namesWaitingOnGauge = null;
		}

		public void AddCargo(params string[] mineralNames)
		{
			if (mineralNames == null) return;

			if (cargoGauge == null)
			{
				namesWaitingOnGauge = mineralNames;
				return;
			}

			foreach (var name in mineralNames)
			{
				// Each name adds one interval. A name missing from the dictionary throws
				// KeyNotFoundException.
				cargoGauge.AddIntervals(mineralDic[name].Color);
			}
		}

		public string[] GetCargoNamesInOrder()
		{
			List<Color> intervalColors = cargoGauge.GetIntervals();
			string[] mineralNames = new string[intervalColors.Count];

			for (int i = 0; i < mineralNames.Length; i++)
			{
				mineralNames[i] = getMineralKeyFromColor(intervalColors[i]);
			}

			return mineralNames;
		}

		/// <summary>
		/// Returns the first key whose mineral color equals the interval color, so the result
		/// relies on each mineral having a distinct color.
		/// </summary>
		private string getMineralKeyFromColor(Color color)
		{
			foreach (var dicPair in mineralDic)
			{
				if (dicPair.Value.Color == color)
				{
					return dicPair.Key;
				}
			}

			throw new ArgumentException("Color does not match a known mineral color", "color");
		}

		public void RemoveCargo(string mineralName, int quantity)
		{
			// A quantity of 3 gives three copies of the mineral's color. A negative quantity
			// throws OverflowException.
			Color[] mineralColors = new Color[quantity];

			for (int i = 0; i < mineralColors.Length; i++)
			{
				mineralColors[i] = mineralDic[mineralName].Color;
			}

			cargoGauge.RemoveIntervals(mineralColors);
		}

		public void RemoveAllCargo()
		{
			cargoGauge.RemoveAllIntervals();
		}

		public void ChangeMaxCargo(int maxAmount)
		{
			cargoGauge.MaxItemsInList = maxAmount;
		}
	}
}
