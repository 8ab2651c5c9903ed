/*
 * Holds the timer's state and display options as static fields shared across the app, and copies
 * four of the options to and from a JSON file under the user's local VirtualStore folder.
 * TimerConfigTo is the serialized shape: SaveTimerConfig fills it from the statics, and
 * LoadTimerConfig fills the statics from the file.
 */
using System;
using System.Windows;

namespace Timer
{
    static class TimerConfig
    {
        public static byte Hours = 0;
        public static byte Minutes = 0;
        public static byte Seconds = 0;
        public static string Task;
        public static bool ShowMW = false;
        public static bool TWupdate = false;
        public static bool ShowSettingsPage = false;
        public static bool NormalMode = false;

        public static bool ColorfulMode = false;
        public static bool SoundOnEnd = false;
        public static bool TopMost = false;

        public static void SaveTimerConfig(TimerConfigTo toSave)
        {
            try
            {
                // The folder is created on demand so the first save works before any file exists.
                // Any exception from this block or the write shows a message box and is not
                // rethrown.
                if (!System.IO.Directory.Exists("C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\VirtualStore\\DispatcherTimer"))
                {
                    System.IO.Directory.CreateDirectory("C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\VirtualStore\\DispatcherTimer");
                }

                // The passed object's fields are overwritten here, so none of its earlier values
                // reach the file.
                toSave.ColorfulMode = ColorfulMode;
                toSave.NormalMode = NormalMode;
                toSave.SoundOnEnd = SoundOnEnd;
                toSave.TopMost = TopMost;

                System.IO.File.WriteAllText("C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\VirtualStore\\DispatcherTimer\\TimerConfig.json",
                    Newtonsoft.Json.JsonConvert.SerializeObject(toSave));
            }

            catch (Exception)
            {
                MessageBox.Show("Directory not found, Error Code: 11", "Dispatcher Timer");
            }
        }

        public static void LoadTimerConfig(TimerConfigTo toLoad)
        {
            if (System.IO.File.Exists("C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\VirtualStore\\DispatcherTimer\\TimerConfig.json"))
            {
                // Reassigning the parameter replaces only the local reference, so the caller's
                // object stays untouched and only the static fields receive the loaded values.
                // With no file, every static keeps its current value.
                toLoad = Newtonsoft.Json.JsonConvert.DeserializeObject<TimerConfigTo>(System.IO.File.ReadAllText("C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\VirtualStore\\DispatcherTimer\\TimerConfig.json"));

                ColorfulMode = toLoad.ColorfulMode;
                NormalMode = toLoad.NormalMode;
                SoundOnEnd = toLoad.SoundOnEnd;
                TopMost = toLoad.TopMost;
            }
        }
    }

    class TimerConfigTo
    {
        public bool NormalMode;
        public bool ColorfulMode;
        public bool SoundOnEnd;
        public bool TopMost;
    }
}
