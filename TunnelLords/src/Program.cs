/*
 * Entry point: runs the game loop and disposes the game once it exits.
 */
namespace TunnelLords
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (TunnelLords game = new TunnelLords())
            {
                game.Run();
            }
        }
    }
}
