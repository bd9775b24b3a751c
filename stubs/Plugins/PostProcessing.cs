// Stands in for the post-processing stack v1 (UnityEngine.PostProcessing): the profile and the
// models the game switches and tunes. A plain stand-in written from the game's calls: the
// settings are structs that are read, changed and written back, and nothing is drawn.
namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// The package's profile is a ScriptableObject asset; this one derives straight from Object.
    /// </summary>
    public class PostProcessingProfile : Object
    {
        public BloomModel bloom = new BloomModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
        public DepthOfFieldModel depthOfField = new DepthOfFieldModel();
        public EyeAdaptationModel eyeAdaptation = new EyeAdaptationModel();
        public MotionBlurModel motionBlur = new MotionBlurModel();
    }

    public abstract class PostProcessingModel
    {
        public bool enabled { get; set; }
    }

    public class BloomModel : PostProcessingModel
    {
        public struct BloomSettings
        {
            public float intensity;
        }

        public struct Settings
        {
            public BloomSettings bloom;
        }

        public Settings settings { get; set; } = new Settings { bloom = new BloomSettings { intensity = 0.5f } };
    }

    public class ColorGradingModel : PostProcessingModel
    {
        public struct BasicSettings
        {
            public float saturation;
        }

        public struct ChannelMixerSettings
        {
            public Vector3 red;
            public Vector3 green;
            public Vector3 blue;
        }

        public struct Settings
        {
            public BasicSettings basic;
            public ChannelMixerSettings channelMixer;
        }

        public Settings settings { get; set; } = new Settings
        {
            basic = new BasicSettings { saturation = 1f },
            channelMixer = new ChannelMixerSettings
            {
                red = new Vector3(1f, 0f, 0f),
                green = new Vector3(0f, 1f, 0f),
                blue = new Vector3(0f, 0f, 1f)
            }
        };
    }

    public class DepthOfFieldModel : PostProcessingModel
    {
        public struct Settings
        {
            public float focusDistance;
        }

        public Settings settings { get; set; } = new Settings { focusDistance = 10f };
    }

    /// <summary>
    /// The package's eye adaptation and motion blur models carry their own settings; these two hold
    /// only the enabled flag.
    /// </summary>
    public class EyeAdaptationModel : PostProcessingModel { }

    public class MotionBlurModel : PostProcessingModel { }
}
