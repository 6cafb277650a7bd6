/*
 * Computes this frame's health change from radioactive cargo. For each held mineral with positive
 * RadiationDamage, the damage times the count held is summed, multiplied by elapsed seconds and
 * negated. For example, 3 units at damage 2 over 0.5 seconds give -3.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;


namespace TunnelLords.Drillship
{
    /// <summary>
    /// Calculated damage done from radioactive minerals carried.
    /// </summary>
    class RadiationCalculator
    {
        readonly Dictionary<string, Mineral> mineralDic;

        public RadiationCalculator(Dictionary<string, Mineral> mineralDic)
        {
            this.mineralDic = mineralDic;
        }

        public float Update(GameTime gameTime, Dictionary<string, int> currentMineralsDic)
        {
            int sum = 0;
            foreach (var mineral in currentMineralsDic)
            {
                // Every held name must be a key in mineralDic, or the indexer throws.
                int radiation = mineralDic[mineral.Key].RadiationDamage;
                if (radiation > 0)
                {
                    sum += (radiation * mineral.Value);
                }
            }
            return (float)(gameTime.ElapsedGameTime.TotalSeconds * sum) *-1;
        }
    }
}
