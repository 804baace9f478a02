// Stand-in for the Unity engine: frame time. Each frame is a fixed step of real time, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 0.02f;

        private static double scaledTime;
        private static double fixedClock;
        private static double realTime;

        public static float timeScale = 1f;

        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float time
        {
            get { return (float)scaledTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)realTime; }
        }

        internal static void Reset()
        {
            scaledTime = 0;
            fixedClock = 0;
            realTime = 0;
            timeScale = 1f;
            deltaTime = 0f;
            frameCount = 0;
        }

        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = Step * timeScale;
            scaledTime += deltaTime;
            realTime += Step;
        }

        /// <summary>True while a FixedUpdate is due to catch up with the scaled time.</summary>
        internal static bool NextFixedStep()
        {
            if (fixedClock + Step > scaledTime + 1e-6)
            {
                return false;
            }
            fixedClock += Step;
            return true;
        }
    }
}
