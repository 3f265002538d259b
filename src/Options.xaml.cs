/*
 * Edits the application settings. The constructor loads Settings.Default into the controls, and
 * loads the stored hotkey into a HotkeyEx. The hotkey field does not take typed text: its key
 * handlers build the combination in hotkeyEx and redraw the field through RefreshText. Save writes
 * every value back, persists them, and has the main window re-register autostart and the hotkey.
 * OK and Enter save and close; Cancel and Escape close without writing anything.
 */
namespace Light_Calendar
{
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media;
	using Light_Calendar.Properties;

	/// <summary>
	/// Window for editing options.
	/// </summary>
	public partial class Options : Window
	{
		/// <summary>
		/// Parent window.
		/// </summary>
		private MainWindow mainWindow;

		/// <summary>
		/// Hotkey settings.
		/// </summary>
		private HotkeyEx hotkeyEx;

		/// <summary>
		/// The windows key is pressed or not.
		/// </summary>
		private bool winKey;

		/// <summary>
		/// Initializes a new instance of the Options class.
		/// </summary>
		public Options()
		{
			this.InitializeComponent();

			this.mainWindow = (MainWindow)Application.Current.MainWindow;
			this.IsClosed = false;
			this.autostart.IsChecked = Settings.Default.autostart;
			this.autohide.IsChecked = Settings.Default.autohide;
			this.hotkeyEx = new HotkeyEx(Settings.Default.hotkey);
			this.winKey = false;
			// Shows the stored hotkey before the user presses any key.
			this.RefreshText();

			// The same eight colors the event editor offers, with the saved default color
			// preselected.
			Color[] colors = new Color[] {
				Color.FromRgb(255, 255, 255),
				Color.FromRgb(255, 255, 204),
				Color.FromRgb(204, 255, 204),
				Color.FromRgb(204, 255, 255),
				Color.FromRgb(204, 204, 255),
				Color.FromRgb(255, 204, 255),
				Color.FromRgb(255, 204, 204),
				Color.FromRgb(204, 204, 204) };

			this.color.ItemsSource = colors;
			this.color.SelectedValue = Settings.Default.color;

			// The same choices as the event editor. The stored default is matched against the
			// dictionary keys.
			var reminderTimes = new Dictionary<int, string> {
				{ -1, "None" },
				{ 0, "On Date" },
				{ 1, "1 Day" },
				{ 3, "3 Days" },
				{ 7, "1 Week" },
				{ 14, "2 Weeks" },
				{ 30, "1 Month" }
			};

			this.reminder.ItemsSource = reminderTimes;
			this.reminder.SelectedValuePath = "Key";
			this.reminder.DisplayMemberPath = "Value";
			this.reminder.SelectedValue = Settings.Default.reminder;
		}

		/// <summary>
		/// Gets or sets a value indicating whether the window is closed or not.
		/// </summary>
		public bool IsClosed { get; set; }

		/// <summary>
		/// Refreshes text field on hotkey.
		/// </summary>
		private void RefreshText()
		{
			string text;
			// With no main key, the field shows "?" if modifiers are held and "None" otherwise.
			// Each prefix is added to the front, so the result reads Win, Shift, Ctrl, Alt, key;
			// for example, Ctrl+Shift+F5 shows as "Shift + Ctrl + F5".
			if (this.hotkeyEx.KeyCode != System.Windows.Forms.Keys.None)
			{
				text = this.hotkeyEx.KeyCode.ToString();
			}
			else
			{
				if (this.hotkeyEx.Alt == true || this.hotkeyEx.Ctrl == true || this.hotkeyEx.Shift == true || this.hotkeyEx.WindowsKey == true)
				{
					text = "?";
				}
				else
				{
					text = "None";
				}
			}
			if (this.hotkeyEx.Alt == true)
			{
				text = "Alt + " + text;
			}
			if (this.hotkeyEx.Ctrl == true)
			{
				text = "Ctrl + " + text;
			}
			if (this.hotkeyEx.Shift == true)
			{
				text = "Shift + " + text;
			}
			if (this.hotkeyEx.WindowsKey == true)
			{
				text = "Win + " + text;
			}
			this.hotkey.Text = text;
		}

		/// <summary>
		/// Saves all the selected options.
		/// </summary>
		private void Save()
		{
			// After persisting, the main window re-registers autostart and the hotkey so the new
			// values take effect.
			Settings.Default.autostart = this.autostart.IsChecked.Value;
			Settings.Default.autohide = this.autohide.IsChecked.Value;
			Settings.Default.hotkey = this.hotkeyEx.ToInt();
			Settings.Default.color = (Color)this.color.SelectedValue;
			Settings.Default.reminder = (int)this.reminder.SelectedValue;
			Settings.Default.Save();
			this.mainWindow.RegisterAutostart();
			this.mainWindow.RegisterHotkey();
		}

		/// <summary>
		/// Activated event.
		/// </summary>
		private void Window_Activated(object sender, System.EventArgs e)
		{
			// Same front-raising toggle as the event editor, with this window ending up on top.
			this.mainWindow.Topmost = true;
			this.mainWindow.Topmost = false;
			this.Topmost = true;
			this.Topmost = false;
		}

		/// <summary>
		/// Closing event.
		/// </summary>
		private void Window_Closing(object sender, System.EventArgs e)
		{
			this.IsClosed = true;
			this.mainWindow.Activate();
		}

		/// <summary>
		/// KeyDown event.
		/// </summary>
		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			switch (e.Key)
			{
				case Key.Enter:
					this.Save();
					this.Close();
					break;
				case Key.Escape:
					this.Close();
					break;
			}
		}

		/// <summary>
		/// Moves the window.
		/// </summary>
		private void Move(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}

		/// <summary>
		/// OK button click event.
		/// </summary>
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			this.Save();
			this.Close();
		}

		/// <summary>
		/// Cancel button click event.
		/// </summary>
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// KeyDown event for the hotkey field.
		/// </summary>
		private void hotkey_KeyDown(object sender, KeyEventArgs e)
		{
			// Modifiers are read from the current keyboard state on every press. WindowsKey uses
			// winKey as it was before this key. For example, pressing Win shows "None"; pressing E
			// while it is held then shows "Win + E".
			this.hotkeyEx.Alt = (Keyboard.Modifiers & ModifierKeys.Alt) != 0;
			this.hotkeyEx.Ctrl = (Keyboard.Modifiers & ModifierKeys.Control) != 0;
			this.hotkeyEx.Shift = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
			this.hotkeyEx.WindowsKey = this.winKey;

			// While Alt is held, WPF reports Key.System and puts the real key in SystemKey.
			Key key = e.Key == Key.System ? e.SystemKey : e.Key;

			if (key == Key.LWin || key == Key.RWin)
			{
				this.winKey = true;
			}

			// A modifier key pressed on its own clears the main key, so the field shows "?" while
			// it is held.
			if (key == Key.LeftAlt || key == Key.RightAlt || key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftShift || key == Key.RightShift || key == Key.LWin || key == Key.RWin)
			{
				this.hotkeyEx.KeyCode = System.Windows.Forms.Keys.None;
			}
			else
			{
				// Converts the WPF key to its Win32 virtual-key code. The Forms Keys enum uses
				// these same codes.
				this.hotkeyEx.KeyCode = (System.Windows.Forms.Keys)KeyInterop.VirtualKeyFromKey(key);
			}
			this.RefreshText();
			// Marking the key handled stops it from being typed into the field.
			e.Handled = true;
		}

		private void hotkey_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.LWin || e.Key == Key.RWin)
			{
				this.winKey = false;
			}

			// If no main key was captured, the modifiers are cleared, so releasing a partial
			// combination brings the field back to "None". Once a main key is set, the combination
			// stays.
			if (this.hotkeyEx.KeyCode == System.Windows.Forms.Keys.None)
			{
				this.hotkeyEx.Alt = false;
				this.hotkeyEx.Ctrl = false;
				this.hotkeyEx.Shift = false;
				this.hotkeyEx.WindowsKey = false;
				this.RefreshText();
			}
			e.Handled = true;
		}
	}
}
