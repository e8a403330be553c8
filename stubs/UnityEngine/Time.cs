// Stand-in for the Unity engine (UnityEngine): Time, Input and Debug, on the simulated clock of Engine.
namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)Engine.scaledTime;
        public static float deltaTime => Engine.deltaTime;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float unscaledDeltaTime => Engine.frameTime;
        public static float realtimeSinceStartup => (float)Engine.unscaledTime;
        public static float timeSinceLevelLoad => (float)(Engine.scaledTime - Engine.levelLoadTime);
        public static float timeScale
        {
            get => Engine.timeScale;
            set => Engine.timeScale = value < 0f ? 0f : value;
        }
    }

    public static class Input
    {
        // Screen position of the pointer; the host sets it through Engine.mousePosition.
        public static Vector3 mousePosition => Engine.mousePosition;
    }

    // Lines go to standard output (unless Engine.quiet) and to Engine.log.
    public static class Debug
    {
        public static void Log(object message) => Engine.Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Engine.Write(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Write(message?.ToString() ?? "Null");
    }
}
