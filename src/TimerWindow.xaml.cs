/*
 * Runs the countdown window, taking its starting time, task and display settings from the static
 * TimerConfig fields. Window_Loaded calls OnStart, which copies those values, applies colour and
 * top-most settings, and starts the one-second Timer. On each tick, TimerTick lowers the local
 * counters and redraws them through Update. Reset stops counting, sets TimerConfig.ShowMW, hides
 * the window and starts the Time poller, which calls UpdateAll to restart the countdown once
 * TimerConfig.TWupdate becomes true. Closing the window saves settings and ends the process.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace Timer
{
    /// <summary>
    /// TimerWindow.xaml
    /// </summary>
    public partial class TimerWindow : Window, IComponentConnector
    {
        /// <summary>
        /// These are local copies of the countdown, and they are bytes, so each unit holds 0–255.
        /// TimeStop means the user paused, and TimeIsUp means the count reached zero.
        /// </summary>
        byte Hours, Minutes, Seconds;
        bool TimeStop = false, TimeIsUp = false;
        /// <summary>
        /// TC is only a container passed to SaveTimerConfig, which overwrites all its fields before
        /// writing them.
        /// </summary>
        TimerConfigTo TC = new TimerConfigTo();

        MediaPlayer mediaPlayer = new MediaPlayer();
        /// <summary>
        /// Timer drives the countdown, while Time only polls for a reload after Reset has hidden
        /// the window.
        /// </summary>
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
            // Minutes and seconds below 10 are zero-padded, so 7 shows "07" and 42 shows "42".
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
            // The assignment stores the value in the field and also returns it for the text. This
            // first display is not padded, so 5 minutes shows "5" until the first tick calls
            // Update.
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

        /// <summary>
        /// UpdateAll reloads the countdown after a reset and undoes the UI changes made when time
        /// ran out: the button label, the reset button and the top-most toggle.
        /// </summary>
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
            TimeStop = false;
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
            if (TimerConfig.TopMost)
            {
                CBTopMost.IsChecked = true;
                Topmost = true;
            }
            else
            {
                CBTopMost.IsChecked = false;
                Topmost = false;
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
                        // For example, 1:00:00 becomes 0:59:59.
                        Hours--;
                        Minutes = 59;
                        Seconds = 59;
                        Update();
                    }
                }
                else
                {
                    // For example, 0:05:00 becomes 0:04:59.
                    Minutes--;
                    Seconds = 59;
                    Update();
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
            // Removing the handler before adding it keeps TimeTick subscribed only once, however
            // many times Reset runs. Removing a handler that was never added has no effect.
            Time.Tick -= new EventHandler(TimeTick);
            Time.Tick += new EventHandler(TimeTick);
            Time.Interval = new TimeSpan(0, 0, 1);
            // Stopping the countdown first keeps the hidden window from ticking while the user
            // sets up a new time.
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
                    // Pausing only stops the DispatcherTimer. The counters keep their values, so
                    // Continue resumes from the same time.
                    TimeStop = true;
                    Timer.Stop();
                    BSS.Content = "Continue";
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The save must run before Exit, because Exit ends the process and does not return.
            TimerConfig.SaveTimerConfig(TC);
            Environment.Exit(0);
        }

        private void Breset_Click(object sender, RoutedEventArgs e)
        {
            Reset();
        }

        private void CBTopMost_Click(object sender, RoutedEventArgs e)
        {
            // The cast holds because this checkbox is two-state, so IsChecked is never null after
            // a click. The checkbox changes only the window, not TimerConfig.TopMost.
            Topmost = (bool)CBTopMost.IsChecked;
        }
    }
}
