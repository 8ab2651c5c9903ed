using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace Timer
{
    /// <summary>
    /// SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window, IComponentConnector
    {
        byte CurrentPage = 0;
        TimerConfigTo TC = new TimerConfigTo();

        public SettingsWindow()
        {
            InitializeComponent();
        }

        /* Settings */
        private void HideAllPages()
        {
            BNormalMode.Visibility = Visibility.Hidden;
            BDarkMode.Visibility = Visibility.Hidden;
            RBNormalMode.Visibility = Visibility.Hidden;
            RBDarkMode.Visibility = Visibility.Hidden;
            Rect1.Visibility = Visibility.Hidden;
            CBColorfulMode.Visibility = Visibility.Hidden;
        }

        private void ShowStartPage()
        {
            BNormalMode.Visibility = Visibility.Visible;
            BDarkMode.Visibility = Visibility.Visible;
            RBNormalMode.Visibility = Visibility.Visible;
            RBDarkMode.Visibility = Visibility.Visible;
            Rect1.Visibility = Visibility.Visible;
            CBColorfulMode.Visibility = Visibility.Visible;
        }

        private void UpdatePage()
        {
            // Pages 1 and 2 only clear the view, while page 0 restores the theme controls.
            switch (CurrentPage)
            {
                case 0:
                    HideAllPages();
                    ShowStartPage();
                    break;
                case 1:
                    HideAllPages();
                    break;
                case 2:
                    HideAllPages();
                    break;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (TimerConfig.NormalMode)
            {
                // Setting IsChecked raises the matching Checked handler, which writes the same
                // value back to TimerConfig.NormalMode.
                RBNormalMode.IsChecked = true;
            }
            else
            {
                RBDarkMode.IsChecked = true;
            }
        }

        private void SW_Closing(object sender, CancelEventArgs e)
        {
            TimerConfig.SaveTimerConfig(TC);
            // Exit ends the whole process, so closing this window also closes the timer. The save
            // must come first because Exit does not return.
            Environment.Exit(0);
        }

        private void BOK_Click(object sender, RoutedEventArgs e)
        {
            // Hiding rather than closing keeps SW_Closing from running, which would end the
            // process.
            Hide();
            TimerConfig.ShowSettingsPage = false;
        }

        private void TBtheme_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CurrentPage = 0;
            UpdatePage();
        }

        private void RBNormalMode_Checked(object sender, RoutedEventArgs e)
        {
            TimerConfig.NormalMode = true;
        }

        private void RBDarkMode_Checked(object sender, RoutedEventArgs e)
        {
            TimerConfig.NormalMode = false;
        }

        private void CBColorfulMode_Click(object sender, RoutedEventArgs e)
        {
            // The cast is valid because the checkbox is two-state here, so IsChecked is never null
            // after a click.
            TimerConfig.ColorfulMode = (bool)CBColorfulMode.IsChecked;
        }
    }

    static class TimerConfig
    {
        /// <summary>
        /// These are bytes, so each value is limited to 0–255.
        /// </summary>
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
                if (!System.IO.Directory.Exists("C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\VirtualStore\\DispatcherTimer"))
                {
                    System.IO.Directory.CreateDirectory("C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\VirtualStore\\DispatcherTimer");
                }

                // The passed object's previous contents never matter, because every field is
                // overwritten from the static settings before serialising.
                toSave.ColorfulMode = ColorfulMode;
                toSave.NormalMode = NormalMode;
                toSave.SoundOnEnd = SoundOnEnd;
                toSave.TopMost = TopMost;

                System.IO.File.WriteAllText("C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\VirtualStore\\DispatcherTimer\\TimerConfig.json",
                    Newtonsoft.Json.JsonConvert.SerializeObject(toSave));
            }

            catch (Exception)
            {
                // Every failure while creating the folder or writing the file ends up here, not
                // just a missing directory.
                MessageBox.Show("Directory not found, Error Code: 11", "Dispatcher Timer");
            }
        }

        public static void LoadTimerConfig(TimerConfigTo toLoad)
        {
            if (System.IO.File.Exists("C:\\Users\\" + Environment.UserName + "\\AppData\\Local\\VirtualStore\\DispatcherTimer\\TimerConfig.json"))
            {
                // Reassigning the parameter is local to this method, so the caller's instance is
                // left unchanged. The loaded values reach the app only through the static fields
                // below. If the file is missing, the statics keep their current values.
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

    /// <summary>
    /// TimerWindow.xaml
    /// </summary>
    public partial class TimerWindow : Window, IComponentConnector
    {
        byte Hours, Minutes, Seconds;
        bool TimeStop = false, TimeIsUp = false;
        TimerConfigTo TC = new TimerConfigTo();

        MediaPlayer mediaPlayer = new MediaPlayer();
        DispatcherTimer Timer = new DispatcherTimer();
        DispatcherTimer Time = new DispatcherTimer();


        public TimerWindow()
        {
            InitializeComponent();
        }

        /* Counting Down */
        private void Update()
        {
            TBhours.Text = "0" + Convert.ToString(Hours);
            if (Minutes < 10)
            {
                TBminutes.Text = "0" + Convert.ToString(Minutes);
            }
            else
            {
                TBminutes.Text = Convert.ToString(Minutes);
            }
            if (Seconds < 10)
            {
                TBseconds.Text = "0" + Convert.ToString(Seconds);
            }
            else
            {
                TBseconds.Text = Convert.ToString(Seconds);
            }
        }

        private void OnStart()
        {
            SwitchUIColor();
            SwitchTopMost();
            TBhours.Text = Convert.ToString(Hours = TimerConfig.Hours);
            TBminutes.Text = Convert.ToString(Minutes = TimerConfig.Minutes);
            TBseconds.Text = Convert.ToString(Seconds = TimerConfig.Seconds);
            TBtask.Text = TimerConfig.Task;

            /* Counting Down */
            Timer.Tick += new EventHandler(TimerTick);
            // DispatcherTimer ticks on the UI thread, so the handlers can touch controls and
            // shared state without locking.
            Timer.Interval = new TimeSpan(0, 0, 1);
            Timer.Start();
        }

        private void UpdateAll()
        {
            SwitchUIColor();
            TBhours.Text = Convert.ToString(Hours = TimerConfig.Hours);
            TBminutes.Text = Convert.ToString(Minutes = TimerConfig.Minutes);
            TBseconds.Text = Convert.ToString(Seconds = TimerConfig.Seconds);
            TBtask.Text = TimerConfig.Task;
            SwitchTopMost();
            Timer.Start();
            TimeIsUp = false;
            BSS.Content = "Stop";
            Breset.Visibility = Visibility.Visible;
            CBTopMost.IsEnabled = true;
        }

        private void SwitchUIColor()
        {
            if (TimerConfig.ColorfulMode)
            {
                TBhours.Foreground = Brushes.OrangeRed;
                TBminutes.Foreground = Brushes.Orange;
                TBseconds.Foreground = Brushes.Yellow;
            }
            else
            {
                TBhours.Foreground = Brushes.White;
                TBminutes.Foreground = Brushes.White;
                TBseconds.Foreground = Brushes.White;
            }
        }

        private void SwitchTopMost()
        {
            // This only ever turns Topmost on. An unset TopMost setting leaves the current window
            // state as it is.
            if (TimerConfig.TopMost)
            {
                CBTopMost.IsChecked = true;
                Topmost = true;
            }
        }

        /* Event For <Timer> */
        private void TimerTick(object sender, EventArgs e)
        {
            // Each unit borrows from the next larger one. The countdown ends only when hours,
            // minutes and seconds are all zero.
            if (Seconds == 0)
            {
                if (Minutes == 0)
                {
                    if (Hours == 0)
                    {
                        Timer.Stop();
                        Seconds++;
                        if (TimerConfig.SoundOnEnd)
                        {
                            // The sound file is resolved against the process's current directory,
                            // not the executable's folder.
                            mediaPlayer.Open(new System.Uri(Environment.CurrentDirectory + @"\TimerEndSound.wav", System.UriKind.Absolute));
                            mediaPlayer.Play();
                        }
                        TimeIsUp = true;
                        // Once time is up, the main button performs a reset, so the separate reset
                        // button and the top-most toggle are taken away.
                        BSS.Content = "Reset";
                        Breset.Visibility = Visibility.Hidden;
                        CBTopMost.IsEnabled = false;
                        MessageBox.Show("Time Is Up", "Timer", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        Hours--;
                        Minutes = 59;
                        // Setting 60 rather than 59 lets the next tick's decrement land on 59 and
                        // refresh the display. This borrow tick itself does not call Update, so
                        // the shown time holds for one extra tick.
                        Seconds = 60;
                    }
                }
                else
                {
                    Minutes--;
                    Seconds = 60;
                }
            }
            else
            {
                Seconds--;
                Update();
            }
        }

        /* Event For <Time> */
        private void TimeTick(object sender, EventArgs e)
        {
            // Time polls once a second while this window is hidden. It reloads the countdown only
            // after TimerConfig.TWupdate has been set, then clears the flag and stops polling.
            if (TimerConfig.TWupdate)
            {
                UpdateAll();
                TimerConfig.TWupdate = false;
                Time.Stop();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            OnStart();
        }

        private void Reset()
        {
            // A new TimeTick handler is subscribed on every call, while TimeTick only stops the
            // timer and never unsubscribes.
            Time.Tick += new EventHandler(TimeTick);
            Time.Interval = new TimeSpan(0, 0, 1);
            Timer.Stop();
            TimerConfig.ShowMW = true;
            Hide();
            Time.Start();
        }

        private void BSS_Click(object sender, RoutedEventArgs e)
        {
            if (TimeIsUp)
            {
                // After time is up, this button sends the user back to set up a new countdown
                // instead of pausing.
                Reset();
            }
            else
            {
                if (TimeStop)
                {
                    Timer.Start();
                    BSS.Content = "Stop";
                    TimeStop = false;
                }
                else
                {
                    TimeStop = true;
                    Timer.Stop();
                    BSS.Content = "Continue";
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            TimerConfig.SaveTimerConfig(TC);
            Environment.Exit(0);
        }

        private void Breset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
        }

        private void CBTopMost_Click(object sender, RoutedEventArgs e)
        {
            Topmost = (bool)CBTopMost.IsChecked;
        }
    }
}

namespace Timer
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
    }
}
