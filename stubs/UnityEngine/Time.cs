// Stand-in for UnityEngine.Time (Unity engine): frame time; one frame = 1/60 s x timeScale (Host advances it).
namespace UnityEngine
{
    public static class Time
    {
        const float Frame = 1f / 60f;
        static float s_TimeScale = 1f;

        public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0f ? 0f : value; }
        /// <summary>
        /// This is always a fixed 1/60 s times timeScale, while Unity measures each frame's real
        /// duration.
        /// </summary>
        public static float deltaTime => Frame * s_TimeScale;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance()
        {
            time += deltaTime;
            unscaledTime += Frame;
            frameCount++;
        }

        internal static void Reset()
        {
            time = unscaledTime = 0f;
            frameCount = 0;
            s_TimeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
