/*
 * Checks that LoadTimerConfig leaves the four saved flags alone when no config file exists, and
 * overwrites all of them when one does.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using Xunit;

namespace Timer.Tests
{
    public class TimerConfigTests
    {
        // The path LoadTimerConfig reads; off Windows it is one file name in the working directory.
        static readonly string ConfigPath = "C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\VirtualStore\\DispatcherTimer\\TimerConfig.json";

        static void Set(bool colorful, bool normal, bool sound, bool topMost)
        {
            TimerConfig.ColorfulMode = colorful;
            TimerConfig.NormalMode = normal;
            TimerConfig.SoundOnEnd = sound;
            TimerConfig.TopMost = topMost;
        }

        /// <summary>
        /// Compares both sides as one array so a mismatch reports all four flags together, in the
        /// order colorful, normal, sound, top-most.
        /// </summary>
        static void AssertAll(bool colorful, bool normal, bool sound, bool topMost)
        {
            Assert.Equal(new[] { colorful, normal, sound, topMost },
                new[] { TimerConfig.ColorfulMode, TimerConfig.NormalMode, TimerConfig.SoundOnEnd, TimerConfig.TopMost });
        }

        [Fact]
        public void SavedSettingsComeBackAtStartAndStayWithoutFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // A new random folder as the working directory guarantees that no config file exists
            // for the first load.
            Directory.SetCurrentDirectory(folder);

            Set(false, true, false, true);
            TimerConfig.LoadTimerConfig(new TimerConfigTo());
            AssertAll(false, true, false, true);

            // Each flag here is the opposite of the one set above, so the assertion fails unless
            // all four are taken from the file.
            File.WriteAllText(ConfigPath, JsonConvert.SerializeObject(new TimerConfigTo { ColorfulMode = true, NormalMode = false, SoundOnEnd = true, TopMost = false }));
            TimerConfig.LoadTimerConfig(new TimerConfigTo());
            AssertAll(true, false, true, false);
        }
    }
}
