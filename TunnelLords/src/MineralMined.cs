/*
 * Game event carrying the name of a mined mineral; AchievementManager counts distinct names toward
 * AllMineralsMined.
 */
using GameUtilities;

namespace TunnelLords
{
    class MineralMined : GameEvent
    {
        public string MineralName { get; private set; }

        public MineralMined(string mineralName)
        {
            MineralName = mineralName;
        }
    }
}
