/*
 * Shows a settings window whose radio buttons and check box write theme flags straight into the
 * static TimerConfig fields, while the page tabs only switch which controls are visible. The radio
 * buttons take their state from TimerConfig when the window loads. Nothing is written to disk
 * until the window closes: then the static flags are saved to the config file and the process
 * ends.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

namespace Timer
{
    /// <summary>
    /// SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window, IComponentConnector
    {
        /// <summary>
        /// Index of the visible page. 0 shows the theme controls, and the other values UpdatePage
        /// handles leave every control hidden.
        /// </summary>
        byte CurrentPage = 0;
        /// <summary>
        /// SaveTimerConfig overwrites all four fields from the static flags just before serializing
        /// this object, so its initial values are never written.
        /// </summary>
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

        /// <summary>
        /// Hiding everything first means page 0 ends with only the theme controls visible; values
        /// outside 0 to 2 change nothing.
        /// </summary>
        private void UpdatePage()
        {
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

        /// <summary>
        /// Setting IsChecked raises the matching Checked handler, which writes the same value back
        /// into TimerConfig.NormalMode.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (TimerConfig.NormalMode)
            {
                RBNormalMode.IsChecked = true;
            }
            else
            {
                RBDarkMode.IsChecked = true;
            }
        }

        /// <summary>
        /// Exit ends the process right after saving, so closing this window quits the whole
        /// application.
        /// </summary>
        private void SW_Closing(object sender, CancelEventArgs e)
        {
            TimerConfig.SaveTimerConfig(TC);
            Environment.Exit(0);
        }

        /// <summary>
        /// Hiding instead of closing skips SW_Closing, so nothing is saved and the process keeps
        /// running.
        /// </summary>
        private void BOK_Click(object sender, RoutedEventArgs e)
        {
            Hide();
            TimerConfig.ShowSettingsPage = false;
        }

        private void TBtheme_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CurrentPage = 0;
            UpdatePage();
        }

        private void TBother_MouseUp(object sender, MouseButtonEventArgs e)
        {
            CurrentPage = 1;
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
            TimerConfig.ColorfulMode = (bool)CBColorfulMode.IsChecked;
        }
    }
}
