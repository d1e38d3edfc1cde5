// Stand-in for the Unity engine (UnityEngine): frame time, advanced by Engine.Step.
namespace UnityEngine
{
    public static class Time
    {
        // Kept as doubles so long runs don't drift; read as floats like Unity.
        internal static double scaledTime;
        internal static double unscaledTimeValue;
        internal static float frameDeltaTime;
        internal static float frameUnscaledDeltaTime;
        internal static bool inFixedUpdate;

        private static float timeScaleValue = 1f;

        // Inside FixedUpdate this reads fixedDeltaTime, as in Unity.
        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : frameDeltaTime;
        public static float unscaledDeltaTime => frameUnscaledDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get => timeScaleValue;
            set => timeScaleValue = value < 0f ? 0f : value;
        }

        internal static void Reset()
        {
            scaledTime = 0;
            unscaledTimeValue = 0;
            frameDeltaTime = 0f;
            frameUnscaledDeltaTime = 0f;
            inFixedUpdate = false;
            timeScaleValue = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
