// Stands in for the engine's UnityEngine.Video (VideoPlayer, VideoClip and their enums). A plain
// stand-in written from the game's calls: the player keeps what is set on it and shows nothing.
namespace UnityEngine.Video
{
    public enum VideoRenderMode { CameraFarPlane, CameraNearPlane, RenderTexture, MaterialOverride, APIOnly }

    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }

    public class VideoClip : Object { }

    public class VideoPlayer : Behaviour
    {
        AudioSource targetAudioSource;

        public VideoClip clip { get; set; }
        public string url { get; set; } = "";
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public VideoRenderMode renderMode { get; set; }
        public Renderer targetMaterialRenderer { get; set; }
        public string targetMaterialProperty { get; set; } = "_MainTex";
        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;
        // No frame is ever decoded: the frame stays -1 (not prepared) unless it is set.
        public long frame { get; set; } = -1;
        public ulong frameCount { get; private set; }

        // Nothing is decoded or shown.
        public void Prepare() { }
        public void Play() { }
        public void Pause() { }
        public void Stop() { }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { targetAudioSource = source; }
    }
}
