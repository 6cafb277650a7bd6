/*
 * Names the in-game overlay screen that is open; None means no screen is open.
 */
namespace TunnelLords
{
    public enum InGameScreenState
    {
        None,
        InventoryScreen,
        SellScreen,
        UpgradeScreen,
        BulletinScreen,
        TaskScreen,
        FuelFarmScreen,
        RepairScreen,
        SaveScreen,
        DemoScreen
    }
}
