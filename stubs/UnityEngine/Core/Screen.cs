// Stand-in for Unity's Screen (UnityEngine): a 1080x1920 portrait phone unless the host sets other values.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;

        internal static void ResetState()
        {
            width = 1080;
            height = 1920;
        }
    }
}
