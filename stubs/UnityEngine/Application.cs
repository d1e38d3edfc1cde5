// Stand-in for the Unity engine (UnityEngine): application facts, OpenURL and Quit.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6,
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
