// Stand-in for Unity's Standard Assets (UnityStandardAssets.CrossPlatformInput, .ImageEffects,
// .Water): the input manager reads the engine stand-in's Input; the image effects and the water
// keep their values and draw nothing. Only what the scripts use. Not the package.
namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) { return UnityEngine.Input.GetAxis(name); }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    using UnityEngine;
    public class PostEffectsBase : MonoBehaviour { }
    public class Blur : MonoBehaviour
    {
        public float blurSpread = 0.6f;
    }
    public class BlurOptimized : PostEffectsBase { }
    public class Fisheye : PostEffectsBase
    {
        public float strengthX = 0.05f;
        public float strengthY = 0.05f;
    }
}

namespace UnityStandardAssets.Water
{
    using UnityEngine;
    public class Water : MonoBehaviour { }
}
