// Stand-in for Unity's engine (UnityEngine): Application, SystemInfo, RuntimePlatform and Debug.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxEditor = 16 }

    public static class Application
    {
        /// <summary>
        /// Settable, unlike Unity's read-only Application properties.
        /// </summary>
        public static bool isPlaying { get; set; } = true;
        public static bool isEditor { get; set; } = true;
        public static RuntimePlatform platform { get; set; } = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsEditor
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXEditor : RuntimePlatform.LinuxEditor;
        public static string identifier { get; set; } = "com.DefaultCompany.Game";
        /// <summary>
        /// Under local application data (temp if that is empty) on every host, whereas Unity's
        /// location varies by platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(DataHome(), "unity3d", "DefaultCompany", "Game");
        public static string dataPath { get; set; } = Path.Combine(Environment.CurrentDirectory, "Assets");

        private static string DataHome()
        {
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return string.IsNullOrEmpty(dir) ? Path.GetTempPath() : dir;
        }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get; set; } = RuntimeInformation.OSDescription;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }
}
