// Stand-in for Unity's ParticleSystem and ParticleSystemRenderer (UnityEngine): nothing is emitted; a system plays from Play, and a
// non-looping one stops being alive `main.duration` seconds (scaled time) after it.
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

            public bool loop
            {
                get { return system.m_Loop; }
                set { system.m_Loop = value; }
            }
        }

        [SerializeField]
        private float m_Duration = 5f;
        [SerializeField]
        private bool m_Loop;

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

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    if (child != this)
                    {
                        child.Stop(false);
                    }
                }
            }
        }

        public void Clear()
        {
        }

        public bool isPlaying
        {
            get
            {
                if (playing && !m_Loop && Time.time - startedAt >= m_Duration)
                {
                    playing = false;
                }
                return playing;
            }
        }

        public bool isStopped
        {
            get { return !isPlaying; }
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            if (isPlaying)
            {
                return true;
            }
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    if (child != this && child.isPlaying)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
