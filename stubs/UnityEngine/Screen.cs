// Stands in for UnityEngine.Screen: a window of UnityStandIn.Host's screen size.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width => UnityStandIn.Host.ScreenWidth;
        public static int height => UnityStandIn.Host.ScreenHeight;
        public static float dpi => 96f;
    }
}
