namespace Light_Calendar
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Runtime.InteropServices;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Interop;
	using System.Windows.Media;
	using System.Windows.Threading;
	using Light_Calendar.Properties;
	using Microsoft.Win32;

	/// <summary>
	/// Main window: the month, the focused day's events, and the tray icon.
	/// </summary>
	public partial class MainWindow : Window
	{
		/// <summary>
		/// Name of the program, under which it starts with Windows.
		/// </summary>
		private const string ProgramName = "Light Calendar";

		/// <summary>
		/// Identity of the registered hotkey.
		/// </summary>
		private const int HotkeyId = 1;

		/// <summary>
		/// Message that a registered hotkey sends.
		/// </summary>
		private const int WM_HOTKEY = 0x0312;

		/// <summary>
		/// The window of the event last edited.
		/// </summary>
		private EditWindow editWindow;

		/// <summary>
		/// The options window last opened.
		/// </summary>
		private Options options;

		/// <summary>
		/// The tray icon.
		/// </summary>
		private System.Windows.Forms.NotifyIcon notifyIcon;

		/// <summary>
		/// The day that the reminders were last shown for.
		/// </summary>
		private DateTime reminderDay;

		/// <summary>
		/// Initializes a new instance of the MainWindow class: reads the calendar, shows today, the
		/// tray icon and the reminders due.
		/// </summary>
		public MainWindow()
		{
			this.InitializeComponent();

			this.Data = new CalendarData();
			this.Data.Changed += this.Data_Changed;

			DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
			for (int i = 0; i < 7; i++)
			{
				this.weekDays.Children.Add(new TextBlock { Text = format.AbbreviatedDayNames[((int)format.FirstDayOfWeek + i) % 7], HorizontalAlignment = HorizontalAlignment.Center });
			}
			this.FocusDate(DateTime.Today, false);
			this.RegisterAutostart();

			this.notifyIcon = new System.Windows.Forms.NotifyIcon();
			this.notifyIcon.Icon = Properties.Resources.Calendar;
			this.notifyIcon.Text = ProgramName;
			this.notifyIcon.ContextMenu = new System.Windows.Forms.ContextMenu(new System.Windows.Forms.MenuItem[] {
				new System.Windows.Forms.MenuItem("Options", this.options_Click),
				new System.Windows.Forms.MenuItem("Exit", this.exit_Click) });
			this.notifyIcon.MouseClick += this.notifyIcon_MouseClick;
			this.notifyIcon.Visible = true;

			this.ShowReminders();
			DispatcherTimer timer = new DispatcherTimer();
			timer.Interval = TimeSpan.FromMinutes(1);
			timer.Tick += this.timer_Tick;
			timer.Start();
		}

		/// <summary>
		/// Gets the events of the calendar.
		/// </summary>
		public CalendarData Data { get; private set; }

		/// <summary>
		/// Gets the focused date.
		/// </summary>
		public DateTime FocusedDate { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether a delete is being asked.
		/// </summary>
		public bool IsDeleting { get; set; }

		/// <summary>
		/// Gets a value indicating whether an event is being edited.
		/// </summary>
		public bool IsEditing
		{
			get
			{
				return this.editWindow != null && !this.editWindow.IsClosed;
			}
		}

		/// <summary>
		/// Focuses a date and moves the keyboard focus to the window.
		/// </summary>
		/// <param name="date">Date to focus.</param>
		public void FocusDate(DateTime date)
		{
			this.FocusDate(date, true);
		}

		/// <summary>
		/// Focuses a date: the month is drawn again when it changes, and the detail follows.
		/// </summary>
		/// <param name="date">Date to focus.</param>
		/// <param name="moveFocus">Whether the keyboard focus moves to the window.</param>
		public void FocusDate(DateTime date, bool moveFocus)
		{
			DateTime old = this.FocusedDate;
			this.FocusedDate = date;
			if (date.Year != old.Year || date.Month != old.Month)
			{
				this.DrawMonth();
			}
			else
			{
				this.MarkFocus();
			}
			if (date != old)
			{
				this.DrawDetail();
			}
			if (moveFocus)
			{
				this.Focus();
			}
		}

		/// <summary>
		/// Makes a new event on a date and opens it for editing.
		/// </summary>
		/// <param name="date">Date of the event.</param>
		public void New(DateTime date)
		{
			CalendarEvent e = new CalendarEvent();
			e.Date = date;
			e.Description = string.Empty;
			e.Color = Settings.Default.color;
			e.Reminder = Settings.Default.reminder;
			e.Repeats = RepeatType.None;
			e.Until = DateTime.MinValue;
			e.IsNew = true;
			this.Data.Update(e);
			this.Edit(e);
		}

		/// <summary>
		/// Opens an event for editing.
		/// </summary>
		/// <param name="e">Event to edit.</param>
		public void Edit(CalendarEvent e)
		{
			this.editWindow = new EditWindow(e);
			this.editWindow.Show();
		}

		/// <summary>
		/// Writes or removes the program's value under the Run key, as Settings.autostart says.
		/// </summary>
		public void RegisterAutostart()
		{
			using (RegistryKey run = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
			{
				if (Settings.Default.autostart)
				{
					run.SetValue(ProgramName, "\"" + System.Windows.Forms.Application.ExecutablePath + "\"");
				}
				else
				{
					run.DeleteValue(ProgramName, false);
				}
			}
		}

		/// <summary>
		/// Drops the hotkey registered before and registers the one in Settings.hotkey, unless it has no key.
		/// </summary>
		public void RegisterHotkey()
		{
			IntPtr handle = new WindowInteropHelper(this).Handle;
			UnregisterHotKey(handle, HotkeyId);
			HotkeyEx hotkey = new HotkeyEx(Settings.Default.hotkey);
			if (hotkey.KeyCode != System.Windows.Forms.Keys.None)
			{
				// MOD_ALT, MOD_CONTROL, MOD_SHIFT and MOD_WIN.
				uint modifiers = (hotkey.Alt ? 1u : 0u) | (hotkey.Ctrl ? 2u : 0u) | (hotkey.Shift ? 4u : 0u) | (hotkey.WindowsKey ? 8u : 0u);
				RegisterHotKey(handle, HotkeyId, modifiers, (uint)hotkey.KeyCode);
			}
		}

		/// <summary>
		/// Once the window has a handle, listens for the hotkey and registers it.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			HwndSource.FromHwnd(new WindowInteropHelper(this).Handle).AddHook(this.WndProc);
			this.RegisterHotkey();
		}

		/// <summary>
		/// Registers a system-wide hotkey.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

		/// <summary>
		/// Drops a system-wide hotkey.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

		/// <summary>
		/// Shows the window when the hotkey is pressed, or hides it when it is the active one.
		/// </summary>
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			if (msg == WM_HOTKEY && wParam.ToInt32() == HotkeyId)
			{
				this.ShowOrHide(this.IsActive);
				handled = true;
			}
			return IntPtr.Zero;
		}

		/// <summary>
		/// Hides the window, or shows and activates it.
		/// </summary>
		/// <param name="hide">Whether to hide it.</param>
		private void ShowOrHide(bool hide)
		{
			if (hide)
			{
				this.Hide();
			}
			else
			{
				this.Show();
				this.Activate();
			}
		}

		/// <summary>
		/// Draws the month of the focused date, in whole weeks.
		/// </summary>
		private void DrawMonth()
		{
			this.monthCaption.Text = this.FocusedDate.ToString("Y");
			this.month.Children.Clear();
			DateTime first = new DateTime(this.FocusedDate.Year, this.FocusedDate.Month, 1);
			DateTime date = first.AddDays(-(((int)first.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7));
			while (date < first.AddMonths(1))
			{
				for (int i = 0; i < 7; i++)
				{
					StackPanel events = new StackPanel();
					events.Children.Add(new TextBlock { Text = date.Day.ToString(), Foreground = date.Month == first.Month ? Brushes.Black : Brushes.Gray });
					foreach (CalendarEvent e in this.Data.EventsOn(date))
					{
						events.Children.Add(new EventBlock(date, e));
					}
					Border cell = new Border { Tag = date, Child = events, BorderBrush = Brushes.LightGray, BorderThickness = new Thickness(0.5), ClipToBounds = true };
					cell.MouseLeftButtonDown += this.cell_MouseLeftButtonDown;
					this.month.Children.Add(cell);
					date = date.AddDays(1);
				}
			}
			this.MarkFocus();
		}

		/// <summary>
		/// Marks the day cell of the focused date.
		/// </summary>
		private void MarkFocus()
		{
			foreach (Border cell in this.month.Children)
			{
				cell.Background = (DateTime)cell.Tag == this.FocusedDate ? Brushes.LightSteelBlue : Brushes.White;
			}
		}

		/// <summary>
		/// Draws the events of the focused date in the detail.
		/// </summary>
		private void DrawDetail()
		{
			this.detail.caption.Text = this.FocusedDate.ToLongDateString();
			this.detail.eventsList.Children.Clear();
			foreach (CalendarEvent e in this.Data.EventsOn(this.FocusedDate))
			{
				this.detail.eventsList.Children.Add(new EventBlock(this.FocusedDate, e, true));
			}
		}

		/// <summary>
		/// Shows a balloon with the events due for a reminder today, if any.
		/// </summary>
		private void ShowReminders()
		{
			this.reminderDay = DateTime.Today;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<DateTime, CalendarEvent> due in this.Data.Reminders(this.reminderDay))
			{
				lines.Add(due.Key.ToShortDateString() + ": " + due.Value.Description);
			}
			if (lines.Count > 0)
			{
				this.notifyIcon.ShowBalloonTip(10000, "Reminders", string.Join(Environment.NewLine, lines), System.Windows.Forms.ToolTipIcon.Info);
			}
		}

		/// <summary>
		/// Timer tick: shows the reminders again when the date has changed.
		/// </summary>
		private void timer_Tick(object sender, EventArgs e)
		{
			if (DateTime.Today != this.reminderDay)
			{
				this.ShowReminders();
			}
		}

		/// <summary>
		/// The events changed: the month and the detail are drawn again.
		/// </summary>
		private void Data_Changed(object sender, EventArgs e)
		{
			this.DrawMonth();
			this.DrawDetail();
		}

		/// <summary>
		/// A click on a day cell focuses its date; a double-click makes a new event on it.
		/// </summary>
		private void cell_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			DateTime date = (DateTime)((Border)sender).Tag;
			if (e.ClickCount == 2)
			{
				if (!this.IsEditing)
				{
					this.New(date);
				}
			}
			else
			{
				this.FocusDate(date);
			}
		}

		/// <summary>
		/// PreviewKeyDown event: arrow keys move the focused date by a day or a week, PageUp and
		/// PageDown by a month.
		/// </summary>
		private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Left:
					this.FocusDate(this.FocusedDate.AddDays(-1));
					break;
				case Key.Right:
					this.FocusDate(this.FocusedDate.AddDays(1));
					break;
				case Key.Up:
					this.FocusDate(this.FocusedDate.AddDays(-7));
					break;
				case Key.Down:
					this.FocusDate(this.FocusedDate.AddDays(7));
					break;
				case Key.PageUp:
					this.FocusDate(this.FocusedDate.AddMonths(-1));
					break;
				case Key.PageDown:
					this.FocusDate(this.FocusedDate.AddMonths(1));
					break;
				default:
					return;
			}
			e.Handled = true;
		}

		/// <summary>
		/// Deactivated event: hides the window when set to, unless an event is edited, a delete is
		/// asked or the options are open.
		/// </summary>
		private void Window_Deactivated(object sender, EventArgs e)
		{
			if (Settings.Default.autohide && !this.IsEditing && !this.IsDeleting && (this.options == null || this.options.IsClosed))
			{
				this.Hide();
			}
		}

		/// <summary>
		/// Closing event: the window hides, and the program stays in the tray.
		/// </summary>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			e.Cancel = true;
			this.Hide();
		}

		/// <summary>
		/// Tray icon click: shows and activates the window, or hides it.
		/// </summary>
		private void notifyIcon_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				this.ShowOrHide(this.IsVisible);
			}
		}

		/// <summary>
		/// Tray menu Options: opens the options, unless they are open.
		/// </summary>
		private void options_Click(object sender, EventArgs e)
		{
			if (this.options == null || this.options.IsClosed)
			{
				this.options = new Options();
				this.options.Show();
			}
		}

		/// <summary>
		/// Tray menu Exit: takes the icon away and ends the program.
		/// </summary>
		private void exit_Click(object sender, EventArgs e)
		{
			this.notifyIcon.Dispose();
			this.Closing -= this.Window_Closing;
			Application.Current.Shutdown();
		}
	}
}
