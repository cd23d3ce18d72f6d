// Stand-in for UnityEngine.Time: frame time that EngineLoop advances.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float delta)
        {
            deltaTime = delta;
            time += delta;
            frameCount++;
        }

        internal static void Reset()
        {
            deltaTime = 0f;
            time = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
        }

        private static float s_FrameDelta;

        /// Inside FixedUpdate deltaTime is the fixed step, as in Unity; the frame's delta comes back after.
        internal static void BeginFixedStep()
        {
            s_FrameDelta = deltaTime;
            deltaTime = fixedDeltaTime;
        }

        internal static void EndFixedStep()
        {
            deltaTime = s_FrameDelta;
        }
    }
}
