// Plain stand-in for the Unity engine: Application, Screen and the platform enums.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        Korean = 23,
        Spanish = 34,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }

    public static class Application
    {
        public static bool isPlaying => true;
        /// <summary>
        /// This is always Android here, whatever machine runs it, where Unity reports the platform
        /// actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        // The machine's language; any other than these four reads as English.
        public static SystemLanguage systemLanguage => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName switch
        {
            "ja" => SystemLanguage.Japanese,
            "ko" => SystemLanguage.Korean,
            "es" => SystemLanguage.Spanish,
            "zh" => SystemLanguage.Chinese,
            _ => SystemLanguage.English,
        };
        public static string version => "1.0";

        // The folder named by GAME_DATA_DIR, else ./save.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
            }
        }

        public static string dataPath => AppContext.BaseDirectory;

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            EngineHost.Quit();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed at 1280 by 720 here, where Unity reports the actual screen or window
        /// size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }
}
