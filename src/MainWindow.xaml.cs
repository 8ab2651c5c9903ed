using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Newtonsoft.Json;

namespace Timer {
	/// <summary>
	/// Взаимодействие с MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window {
		///<summary>кнопка выбранного таба таймера</summary>
		private byte CurrentPage;
		/// <summary>Таймер который проверяет, нужно ли снова показать главное окно</summary>
		private DispatcherTimer Timer = new DispatcherTimer();
		/// <summary>Таймер который включает кнопку</summary>
		private DispatcherTimer EnableSettings = new DispatcherTimer();
		/// <summary>Окно таймера</summary>
		private TimerWindow TW = new TimerWindow();
		/// <summary>Окно расширенных настроек</summary>
		private SettingsWindow SW = new SettingsWindow();
		/// <summary>Класс конфига</summary>
		private TimerConfigTo TC = new TimerConfigTo();
		/// <summary>Переменная которaя показывает есть ли файл с конфигом</summary>
		private bool ConfigFileExists = File.Exists("");

		/// <summary>инициализация главного окна</summary>
		public MainWindow() {
			// The fields above are initialised before this runs, so the timer and settings windows
			// are created together with the main window but stay hidden until shown.
			InitializeComponent();
		}

		/// <summary>
		/// Проверяет ввод пользователя и устанавливает на их основе время в переменных таймера
		/// </summary>
		/// <returns>Истену, если время правильно установлено</returns>
		private bool CheckData() {
			// Convert.ToByte throws on empty, non-numeric, negative or above-255 text, so any of
			// those lands in the catch below. "300" minutes fails there, while "75" passes and is
			// cut to 59.
			try{ //пытаемся получить данные
				TimerConfig.Hours = Convert.ToByte(TBhours.Text); //Получаем часы
				TimerConfig.Task = TBTask.Text;
				TimerConfig.Minutes = Convert.ToByte(TBminutes.Text);
				TimerConfig.Seconds = Convert.ToByte(TBseconds.Text);

				// Any value from 60 to 255 becomes 59.
				if(TimerConfig.Minutes > 59){ //Проверяем, не выше ли 59 минут
					TimerConfig.Minutes = 59; //Если выше, то устанавливаем 59
				}

				if(TimerConfig.Seconds > 59){ //Проверяем, не выше ли 59 секунд
					TimerConfig.Seconds = 59; //Если выше, то устанавливаем 59
				}

				// The clamp caps the countdown at 9 hours. For example, "12" becomes 9.
				if(TimerConfig.Hours > 9){ //Проверяем, не выше ли 9 часов
					TimerConfig.Hours = 9; //Если выше, то устанавливаем 9
				}

				return true; //Если данные получены удачно, то возвращаем True
			}
			catch{ //Если возникла ошибка, то выводим сообщение
				// The fields and TimerConfig are reset before the message, so a failed entry never
				// leaves partial values behind.
				CleanAll();
				MessageBox.Show("Please, write correct time", "Timer"); //Выводим сообщение
				return false; //Возвращаем False
			}
		}

		/// <summary>Очищаетт поля с текстовой информацией</summary>
		private void CleanAll() {
			// Each assignment expression yields the value just stored, so the config and the text
			// box get the same value in one line.
			TBTask.Text = TimerConfig.Task = "Write Here";
			TBhours.Text = Convert.ToString(TimerConfig.Hours = 0);
			// The value is 0 and "0" is appended, so the box shows "00" as it does on first load.
			TBminutes.Text = Convert.ToString(TimerConfig.Minutes = 0) + "0";
			TBseconds.Text = Convert.ToString(TimerConfig.Seconds = 0) + "0";
		}

		/// <summary>Прячет всё на страничках</summary>
		private void CleanAllPages() {
			TBTask.Visibility = Visibility.Hidden;
			TBseconds.Visibility = Visibility.Hidden;
			TBminutes.Visibility = Visibility.Hidden;
			TBhours.Visibility = Visibility.Hidden;
			Ttask.Visibility = Visibility.Hidden;
			Thours.Visibility = Visibility.Hidden;
			Tminutes.Visibility = Visibility.Hidden;
			Tseconds.Visibility = Visibility.Hidden;
			BStart.Visibility = Visibility.Hidden;
			RectThemes.Visibility = Visibility.Hidden;
			RectMusic.Visibility = Visibility.Hidden;
			RectOther.Visibility = Visibility.Hidden;
			TBThemes.Visibility = Visibility.Hidden;
			TBMusic.Visibility = Visibility.Hidden;
			TBother.Visibility = Visibility.Hidden;
			CBColorfulMode.Visibility = Visibility.Hidden;
			CBTopMost.Visibility = Visibility.Hidden;
			BExtendedSettings.Visibility = Visibility.Hidden;
			CBSoundOnEnd.Visibility = Visibility.Hidden;
			TBMadeBy.Visibility = Visibility.Hidden;
			TBversion.Visibility = Visibility.Hidden;
			TBcomment.Visibility = Visibility.Hidden;
			Brect.Visibility = Visibility.Hidden;
		}

		/// <summary>
		/// The value of CurrentPage selects the page: 0 for the timer, 1 for settings, 2 for info.
		/// Any other value leaves the page as it is.
		/// </summary>
		private void UpdatePage() {
			switch(CurrentPage) {
				default:
					break;

				case 0:
					CleanAllPages();
					ShowStartPage();
					break;

				case 1:
					CleanAllPages();
					ShowSettingsPage();
					break;

				case 2:
					CleanAllPages();
					ShowInfoPage();
					break;
			}
		}


		/// <summary>Выводит таймеры на дисплей</summary>
		private void ShowStartPage() {
			TBTask.Visibility = Visibility.Visible;
			TBseconds.Visibility = Visibility.Visible;
			TBminutes.Visibility = Visibility.Visible;
			TBhours.Visibility = Visibility.Visible;
			Ttask.Visibility = Visibility.Visible;
			Thours.Visibility = Visibility.Visible;
			Tminutes.Visibility = Visibility.Visible;
			Tseconds.Visibility = Visibility.Visible;
			BStart.Visibility = Visibility.Visible;
		}

		/// <summary>Выводит информацию о программе</summary>
		private void ShowInfoPage() {
			TBMadeBy.Visibility = Visibility.Visible;
			TBversion.Visibility = Visibility.Visible;
			TBcomment.Visibility = Visibility.Visible;
			Brect.Visibility = Visibility.Visible;
		}

		/// <summary>Выводит настройки на дисплей</summary>
		private void ShowSettingsPage() {
			RectThemes.Visibility = Visibility.Visible;
			RectMusic.Visibility = Visibility.Visible;
			RectOther.Visibility = Visibility.Visible;
			TBThemes.Visibility = Visibility.Visible;
			TBMusic.Visibility = Visibility.Visible;
			TBother.Visibility = Visibility.Visible;
			CBColorfulMode.Visibility = Visibility.Visible;
			CBTopMost.Visibility = Visibility.Visible;
			BExtendedSettings.Visibility = Visibility.Visible;
			CBSoundOnEnd.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// This polls once a second until the timer window sets ShowMW, then stops itself and
		/// brings the main window back with cleared fields.
		/// </summary>
		private void TimeTick(object sender, EventArgs e) {
			if(TimerConfig.ShowMW) {
				Timer.Stop();
				CleanAll();
				this.Show();

				TimerConfig.TWupdate = false;
			}
		}

		private void UpdateSettingsPage() {
			CBColorfulMode.IsChecked = TimerConfig.ColorfulMode;
			CBSoundOnEnd.IsChecked = TimerConfig.SoundOnEnd;
			CBTopMost.IsChecked = TimerConfig.TopMost;
		}

		/// <summary>Запускает таймер</summary>
		private void BStart_Click(object sender, RoutedEventArgs e) {
			int seconds, minutes, hours;
			// The single & is needed instead of &&, so all three TryParse calls run and every out
			// variable is definitely assigned before the check below.
			bool parsed = int.TryParse(TBseconds.Text, out seconds) & int.TryParse(TBminutes.Text, out minutes) & int.TryParse(TBhours.Text, out hours);
			// Text that does not parse still goes on to CheckData, which shows the error message.
			// Only an input that parses as all zeros is refused here.
			if(!parsed || seconds != 0 || minutes != 0 || hours != 0) { //Проверяет не 0 ли таймер
				if(CheckData()) { //Проверяет правильность ввода времени
					if(MessageBox.Show("All right? Hours: " + TimerConfig.Hours + " Minutes: " + TimerConfig.Minutes + " Seconds: " + TimerConfig.Seconds, "Timer", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) { //Спрашиваем всё ли правильно
					//В случае, если всё правильно, то переходим в окно таймера
					Hide(); //Пряем главное окно
					// The main window is hidden first, then the timer window is shown, and the
					// polling timer starts so the main window can come back.
					TW.Show(); //Вызываем окно таймера
					Timer.Tick -= new EventHandler(TimeTick); //убираем прошлый обработчик, чтобы они не копились
					Timer.Tick += new EventHandler(TimeTick); //говорим таймеру, что он должен делать по таймеру
					Timer.Interval = new TimeSpan(0, 0, 1); //говорим интервал таймера
					Timer.Start(); //Запускаем таймер

					// These flags are reset for each run, because the timer window and TimeTick
					// coordinate only through them.
					TimerConfig.ShowMW = false;
					TimerConfig.TWupdate = true;
					}
					else { //В случае если время неправильное
						CleanAll(); //Очищаем поля
					}
				}
			}
			else {
				MessageBox.Show("Change Time", "Timer", MessageBoxButton.OK, MessageBoxImage.Asterisk); //Просим пользователя изменить время таймера
			}
		}

		private void MW_Loaded(object sender, RoutedEventArgs e) {
			// CurrentPage is still 0 here, so the timer page is shown and the other controls are
			// hidden from the start.
			UpdatePage();
			TimerConfig.LoadTimerConfig(TC);

			EnableSettings.Tick += new EventHandler(EnableTimerTick); //говорим таймеру, что он должен делать по таймеру
			// This timer is only configured here. It starts when the extended settings button is
			// pressed.
			EnableSettings.Interval = new TimeSpan(0, 0, 1); //говорим интервал таймера

			// The check boxes are filled only after the config has been loaded, so they show the
			// loaded values.
			UpdateSettingsPage();
		}

		private void EnableTimerTick(object sender, EventArgs e) {
			// Controls are re-enabled once the settings window clears ShowSettingsPage.
			if(!TimerConfig.ShowSettingsPage) {
				EDSettingsPage(true);
			}
		}

		/// <summary>
		/// When disabled, the tab control is switched off as well, so the page cannot change while
		/// extended settings are open.
		/// </summary>
		private void EDSettingsPage(bool Enabled) {
			if(Enabled) {
				BExtendedSettings.IsEnabled = true;
				CBSoundOnEnd.IsEnabled = true;
				BExtendedSettings.Opacity = 1;
				TCMain.IsEnabled = true;
				BExtendedSettings.Foreground = Brushes.White;
			}
			else {
				BExtendedSettings.IsEnabled = false;
				CBSoundOnEnd.IsEnabled = false;
				BExtendedSettings.Opacity = 0.5;
				TCMain.IsEnabled = false;
				BExtendedSettings.Foreground = Brushes.Black;
			}
			
		}

		private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			TimerConfig.SaveTimerConfig(TC);
			// The config is saved first, then the whole process ends, including the hidden timer
			// and settings windows this class created.
			Environment.Exit(0);
		}

		private void TIMain_MouseUp(object sender, MouseButtonEventArgs e) {
			CurrentPage = 0;
			UpdatePage();
		}

		private void TiSettings_MouseUp(object sender, MouseButtonEventArgs e) {
			CurrentPage = 1;
			UpdatePage();
		}

		private void TIinfo_MouseUp(object sender, MouseButtonEventArgs e) {
			CurrentPage = 2;
			UpdatePage();
		}

		private void BExtendedSettings_Click(object sender, RoutedEventArgs e) {
			SW.Show();
			EnableSettings.Start();
			EDSettingsPage(false);
			// This flag is set after the controls are disabled. EnableTimerTick waits for it to
			// turn false again.
			TimerConfig.ShowSettingsPage = true;
		}

		private void CBSoundOnEnd_Click(object sender, RoutedEventArgs e) {
			TimerConfig.SoundOnEnd = (bool)CBSoundOnEnd.IsChecked;
		}

		private void CBTopMost_Click(object sender, RoutedEventArgs e) {
			TimerConfig.TopMost = (bool)CBTopMost.IsChecked;
		}

		private void CBColorfulMode_Click(object sender, RoutedEventArgs e) {
			TimerConfig.ColorfulMode = (bool)CBColorfulMode.IsChecked;
		}
	}
}
