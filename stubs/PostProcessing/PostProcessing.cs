// Stand-in for Unity's post-processing stack v1 (UnityEngine.PostProcessing): the profile's
// models keep their settings; nothing is drawn. Only what the scripts use. Not the package.
namespace UnityEngine.PostProcessing
{
    public abstract class PostProcessingModel
    {
        public bool enabled { get; set; }
    }
    public class AmbientOcclusionModel : PostProcessingModel { }
    public class MotionBlurModel : PostProcessingModel { }
    public class VignetteModel : PostProcessingModel
    {
        public struct Settings
        {
            public float intensity;
        }
        public Settings settings { get; set; }
    }
    public class PostProcessingProfile : Object
    {
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public MotionBlurModel motionBlur = new MotionBlurModel();
        public VignetteModel vignette = new VignetteModel();
    }
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
