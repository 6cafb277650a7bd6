/*
 * Two scaling choices: by width or by height.
 */
namespace TunnelLords
{
    public enum ScaleDirection
    {
        ScaleByWidth,
        ScaleByHeight
    };
}
