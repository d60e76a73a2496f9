// Plain stand-in for the Unity engine: Time (the host advances fixed 1/30 s frames).
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_UnscaledTime;
        internal static float s_DeltaTime;
        internal static float s_UnscaledDeltaTime;
        internal static bool s_InFixedStep;
        internal static int s_FrameCount;
        private static float s_TimeScale = 1f;

        // Inside FixedUpdate and contact messages deltaTime is the fixed step, as in the engine.
        public static float deltaTime => s_InFixedStep ? fixedDeltaTime : s_DeltaTime;
        public static float unscaledDeltaTime => s_UnscaledDeltaTime;
        public static float time => (float)s_Time;
        public static float realtimeSinceStartup => (float)s_UnscaledTime;
        /// <summary>
        /// Fixed at 1/30 s with no setter in this stub, unlike Unity, where fixedDeltaTime can be
        /// set and defaults to 0.02 s.
        /// </summary>
        public static float fixedDeltaTime => 1f / 30f;

        public static float timeScale { get => s_TimeScale; set => s_TimeScale = value < 0f ? 0f : value; }

        internal static void Reset()
        {
            s_Time = s_UnscaledTime = 0.0;
            s_DeltaTime = s_UnscaledDeltaTime = 0f;
            s_InFixedStep = false;
            s_FrameCount = 0;
            s_TimeScale = 1f;
        }

        internal static void Advance()
        {
            s_FrameCount++;
            s_UnscaledDeltaTime = EngineHost.FrameTime;
            s_DeltaTime = EngineHost.FrameTime * s_TimeScale;
            s_UnscaledTime += s_UnscaledDeltaTime;
            s_Time += s_DeltaTime;
        }
    }
}
