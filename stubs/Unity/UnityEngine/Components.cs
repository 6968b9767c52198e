// Stands in for Unity's Camera, AudioSource and Animator: state only (no rendering or sound); audio "plays" for the clip's length.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public bool orthographic = true;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;
        public float depth;

        public static Camera main
        {
            get
            {
                foreach (Behaviour b in Engine.behaviours) if (b is Camera c && !c.destroyed && c.isActiveAndEnabled) return c;
                return null;
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public bool playOnAwake = true;
        public float volume = 1, pitch = 1;
        bool playing;
        double startedAt;

        // True from Play until Stop, or until a non-looping clip's length (pitch-scaled) has passed.
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null) return false;
                if (!loop && Engine.realtime - startedAt >= clip.length / System.Math.Max(0.01f, System.Math.Abs(pitch))) playing = false;
                return playing;
            }
        }
        public float time { get { return isPlaying ? (float)(Engine.realtime - startedAt) : 0; } }

        public void Play() { if (clip == null) return; playing = true; startedAt = Engine.realtime; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { }

        internal override void OnLive() { if (playOnAwake && clip != null && !playing) Play(); }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        // The last state given to Play (stand-in only, readable by the host and tests).
        public string playingState { get; private set; }

        public void Play(string stateName) { playingState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime = 0) { playingState = stateName; }
    }
}
