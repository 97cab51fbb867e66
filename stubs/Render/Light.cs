// Stand-in for UnityEngine.Light, LensFlare and UnityEngine.Rendering.LightShadowResolution (Unity engine): plain state holders.
namespace UnityEngine
{
    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public LightShadows shadows;
        /// <summary>
        /// Starts at Low; Unity's lights start at FromQualitySettings.
        /// </summary>
        public Rendering.LightShadowResolution shadowResolution;
    }

    public class LensFlare : Behaviour
    {
        public float brightness = 1f;
    }
}

namespace UnityEngine.Rendering
{
    public enum LightShadowResolution { FromQualitySettings = -1, Low, Medium, High, VeryHigh }
}
