// Stand-in for Unity's Time (UnityEngine): advanced by EngineHost.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD;
        internal static double unscaledTimeD;
        internal static double timeSinceLevelLoadD;
        private static float timeScaleField = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float time
        {
            get { return (float)timeD; }
        }

        public static float unscaledTime
        {
            get { return (float)unscaledTimeD; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)timeSinceLevelLoadD; }
        }

        public static float timeScale
        {
            get { return timeScaleField; }
            set { timeScaleField = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // dt is used as given with no cap, whereas Unity limits deltaTime to
            // Time.maximumDeltaTime.
            deltaTime = dt * timeScaleField;
            timeD += deltaTime;
            unscaledTimeD += dt;
            timeSinceLevelLoadD += deltaTime;
        }

        internal static void ResetState()
        {
            timeD = 0;
            unscaledTimeD = 0;
            timeSinceLevelLoadD = 0;
            timeScaleField = 1f;
            deltaTime = 0f;
            unscaledDeltaTime = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }
    }
}
