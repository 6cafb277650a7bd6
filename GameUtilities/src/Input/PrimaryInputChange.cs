/*
 * Event payload carrying the input device that just became primary, read-only to callers.
 */
namespace GameUtilities.Input
{
    public class PrimaryInputChange : GameEvent
    {
        public PrimaryInputChange(InputDevice newPrimaryInputDevice)
        {
            NewPrimaryInputDevice = newPrimaryInputDevice;
        }

        public InputDevice NewPrimaryInputDevice { get; private set; }
    }
}
