/*
 * Shows one calendar event as a focusable block for a given date, coloured from the event and with
 * a trimmed or wrapping description. Mouse, keyboard and click handlers pass editing, creation,
 * deletion and date focus to the application's main window, which holds the shared editing and
 * deleting flags and the event data. Deletion asks for confirmation, removes the event and saves
 * on a separate thread.
 */
namespace Light_Calendar {
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Threading;
	
	public partial class EventBlock : UserControl {
		MainWindow mainWindow;
		public DateTime Date { get; set; }
		public CalendarEvent Event { get; set; }
		
		public EventBlock(DateTime date, CalendarEvent e, bool looseLayout) {
			this.InitializeComponent();
			// Assumes the application's main window already exists and is a MainWindow.
			mainWindow = (MainWindow)Application.Current.MainWindow;
			this.Date = date;
			this.Event = e;
			this.description.Text = e.Description;
			this.description.ToolTip = e.Description;
			
			// Vertical gradient running from white into the event's colour.
			this.Background = new LinearGradientBrush(Colors.White, e.Color, 90);
			// Loose layout lets the full description wrap and size its own height instead of being
			// trimmed.
			if (looseLayout) {
				this.description.TextTrimming = TextTrimming.None;
				this.description.TextWrapping = TextWrapping.Wrap;
				this.description.Height = double.NaN;
			}
		}
		
		public EventBlock(DateTime date, CalendarEvent e) : this(date, e, false) {}
		
		void EventBlock_MouseDown(object sender, MouseButtonEventArgs e) {
			this.Focus();
			mainWindow.FocusDate(this.Date, false);
			if (e.ClickCount == 2) {
				Edit();
			}
			// Marked handled so enclosing elements do not also react to this click.
			e.Handled = true;
		}
		void EventBlock_GotFocus(object sender, RoutedEventArgs e) {
			this.BorderBrush = Brushes.Gray;
		}
		void EventBlock_LostFocus(object sender, RoutedEventArgs e) {
			this.BorderBrush = Brushes.LightGray;
		}
		void EventBlock_KeyDown(object sender, KeyEventArgs e) {
			switch (e.Key) {
				case Key.Delete:
					Delete();
					break;
				case Key.Return:
					Edit();
					break;
			}
		}
		
		void Edit() {
			// Ignored while the main window reports an edit in progress.
			if (!mainWindow.IsEditing) {
				mainWindow.Edit(this.Event);
			}
		}
		void Delete() {
			// The flag stays set while the dialog is open and is cleared afterwards, whether or
			// not the user confirms.
			mainWindow.IsDeleting = true;
			if (MessageBox.Show("Are you sure you want to delete \"" + Event.Description + "\"?", "Delete Event", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes) {
				mainWindow.Data.Remove(this.Event);
				// Saving runs on a new thread so the UI does not wait for it.
				new Thread(mainWindow.Data.Save).Start();
			}
			mainWindow.IsDeleting = false;
		}
		void edit_Click (object sender, RoutedEventArgs e) {
			Edit();
		}
		void delete_Click (object sender, RoutedEventArgs e) {
			Delete();
		}
		void new_Click (object sender, RoutedEventArgs e) {
			if (!mainWindow.IsEditing) {
				mainWindow.New(this.Date);
			}
		}
		void today_Click (object sender, RoutedEventArgs e) {
			mainWindow.FocusDate(DateTime.Today);
		}
	}
}
