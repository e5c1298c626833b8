// Stand-in for Unity's ParticleSystem and ParticleSystemRenderer (UnityEngine): nothing is emitted; a system plays from Play and
// stops `main.duration` seconds (scaled time) after it.
namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public class ParticleSystem : Component
    {
        // Unity's main module is a view onto the system; so is this one.
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float duration
            {
                get { return system.m_Duration; }
                set { system.m_Duration = value; }
            }
        }

        [SerializeField]
        private float m_Duration = 5f;

        private bool playing;
        private float startedAt;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            playing = true;
            startedAt = Time.time;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    if (child != this)
                    {
                        child.Play(false);
                    }
                }
            }
        }

        public bool isPlaying
        {
            get
            {
                if (playing && Time.time - startedAt >= m_Duration)
                {
                    playing = false;
                }
                return playing;
            }
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
