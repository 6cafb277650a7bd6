/*
 * Defines three sign choices, with Positive first and so the default.
 */
namespace GameUtilities
{
    public enum NumberSign
    {
        Positive,
        Negative,
        Dampen
    }
}
