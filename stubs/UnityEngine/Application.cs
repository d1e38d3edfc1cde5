// Stand-in for the Unity engine (UnityEngine): application facts, OpenURL and Quit.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum DeviceOrientation
    {
    }

    public static class Application
    {
        public static string version => "1.0";
        public static string identifier => "com.example.mixmonster";
        public static RuntimePlatform platform => RuntimePlatform.Android;

        // No browser here: the link is printed.
        public static void OpenURL(string url) => Engine.Write("OpenURL: " + url);

        // Sets Engine.QuitRequested; the host decides what to do with it.
        public static void Quit() => Engine.QuitRequested = true;
    }
}
