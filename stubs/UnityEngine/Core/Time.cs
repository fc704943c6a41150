// Stand-in for Unity's Time (engine not available here): simulated clock advanced by Host.Frame.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; deltaTime = dt * timeScale;
            // This counts only the simulated dt, not the wall clock as Unity does.
            time += deltaTime; realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void Reset() { timeScale = 1; deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0; frameCount = 0; }
    }
}
