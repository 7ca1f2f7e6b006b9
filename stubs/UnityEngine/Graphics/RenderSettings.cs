// Stands in for UnityEngine.RenderSettings: scene lighting settings as plain data; nothing is drawn.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static float reflectionIntensity { get; set; }
        public static Material skybox { get; set; }
    }
}
