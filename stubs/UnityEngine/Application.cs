// Stand-in for the Unity engine (UnityEngine): Application (platform, language, network state as settings) and its enums.
namespace UnityEngine
{
    public static class Application
    {
        // Settings the host or a test may change; Engine.Reset restores these defaults.
        public static RuntimePlatform platform { get; set; }
        public static SystemLanguage systemLanguage { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        // The last URL given to OpenURL (nothing is opened).
        public static string lastOpenedURL { get; private set; }

        static Application() { ResetSettings(); }
        internal static void ResetSettings()
        {
            platform = RuntimePlatform.Android;
            systemLanguage = SystemLanguage.English;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            lastOpenedURL = null;
        }

        public static void OpenURL(string url) { lastOpenedURL = url; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hugarian = Hungarian
    }
}
