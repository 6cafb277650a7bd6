/*
 * Holds one bulletin's title, an integer depth and its text.
 */
namespace TunnelLordsData
{
    public class BulletinData
    {
        public string Title { get; set; }

        public int Depth { get; set; }

        public string Text { get; set; }
    }
}
