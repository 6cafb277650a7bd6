/*
 * Chooses what PlaySound does when the same key already plays.
 */
namespace GameUtilities.Sound
{
    public enum MultiplePlayOptions
    {
        Repeat,
        Single,
        SingleExtend
    }
}
