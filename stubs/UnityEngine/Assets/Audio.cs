// Stand-in for Unity's AudioClip, AudioSource, AudioListener and AudioRolloffMode (UnityEngine): state holders, nothing is heard.
// A source plays from Play until Stop, Pause, or the end of a non-looping clip (unscaled time, as audio ignores timeScale).
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

        private bool playing;
        private float startedAt;    // Time.unscaledTime at which time 0 of the clip was (or would have been) heard
        private float pausedTime;

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = false;
            pausedTime = 0f;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                pausedTime = time;
            }
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }

        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                if (!loop && Time.unscaledTime - startedAt >= clip.length)
                {
                    playing = false;
                    return false;
                }
                return true;
            }
        }

        public float time
        {
            get
            {
                if (!isPlaying)
                {
                    return pausedTime;
                }
                float t = Time.unscaledTime - startedAt;
                return loop && clip.length > 0f ? t % clip.length : t;
            }
            set
            {
                pausedTime = value;
                startedAt = Time.unscaledTime - value;
            }
        }
    }

    public class AudioListener : Behaviour
    {
    }
}
