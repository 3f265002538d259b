/*
 * Edits one calendar event live. The constructor gives the editor two CalendarEvent instances
 * built from the event passed in: Event, which takes the edits, and OldEvent, which keeps the
 * values as they were when the window opened. It fills each control from the event and attaches
 * that control's change handler only after setting its value, so the initial values do not run the
 * handlers. Each handler writes its control's value into Event and passes Event to
 * mainWindow.Data.Update, so the calendar shows changes as they are made. Save marks the event
 * saved and starts Data.Save. Window_Closing undoes the edits when Save has not run.
 */
namespace Light_Calendar
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Media.Animation;
	using AC.AvalonControlsLibrary.Controls;
	using Light_Calendar.Properties;

	/// <summary>
	/// Window for editing an event.
	/// </summary>
	public partial class EditWindow : Window
	{
		/// <summary>
		/// Set to true only by Save. While it is false, Window_Closing rolls back every change
		/// already pushed to Data.
		/// </summary>
		private bool toSave;

		/// <summary>
		/// Parent window.
		/// </summary>
		private MainWindow mainWindow;

		/// <summary>
		/// Initializes a new instance of the EditWindow class.
		/// </summary>
		/// <param name="e">Event to edit.</param>
		public EditWindow(CalendarEvent e)
		{
			this.InitializeComponent();

			this.toSave = false;
			this.mainWindow = (MainWindow)Application.Current.MainWindow;

			// Event takes the edits. OldEvent is what Window_Closing passes back to Data.Update to
			// undo those edits when the window closes without saving.
			this.Event = new CalendarEvent(e);
			this.OldEvent = new CalendarEvent(e);
			this.IsClosed = false;

			this.date.CurrentlySelectedDate = e.Date;
			this.date.SelectedDateChanged += this.date_SelectedDateChanged;

			// The same eight colors as the Options window. The event's color is preselected
			// through SelectedValue.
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
			this.color.SelectedValue = e.Color;
			this.color.SelectionChanged += this.color_SelectionChanged;

			this.description.Text = e.Description;
			this.description.TextChanged += this.description_TextChanged;

			RepeatType[] repeatTypes = new RepeatType[] { RepeatType.None, RepeatType.Daily, RepeatType.Weekly, RepeatType.Monthly, RepeatType.Yearly };

			this.repeats.ItemsSource = repeatTypes;
			this.repeats.SelectedValue = e.Repeats;
			this.repeats.SelectionChanged += this.repeats_SelectionChanged;

			// An Until of DateTime.MinValue means the event repeats forever, so isForever and
			// isUntil start as opposites. Both are disabled while Repeats is None.
			this.isForever.IsChecked = e.Until == DateTime.MinValue;
			if ((RepeatType)this.repeats.SelectedValue == RepeatType.None)
			{
				this.isForever.IsEnabled = false;
			}
			this.isForever.Checked += this.isForever_Checked;

			this.isUntil.IsChecked = e.Until != DateTime.MinValue;
			if ((RepeatType)this.repeats.SelectedValue == RepeatType.None)
			{
				this.isUntil.IsEnabled = false;
			}
			this.isUntil.Checked += this.isUntil_Checked;

			// The until picker never starts before the event date. For example, a forever event on
			// Mar 10 has Until equal to MinValue, so the picker shows Mar 10 while Event.Until
			// stays MinValue.
			if (e.Until >= e.Date)
			{
				this.until.CurrentlySelectedDate = e.Until;
			}
			else
			{
				this.until.CurrentlySelectedDate = e.Date;
			}
			// The picker is editable only for a repeating event with an end date. This is the same
			// rule that repeats_SelectionChanged applies later.
			if ((RepeatType)this.repeats.SelectedValue == RepeatType.None || this.isForever.IsChecked.Value == true)
			{
				this.until.IsEnabled = false;
			}
			this.until.SelectedDateChanged += this.until_SelectedDateChanged;

			// The keys are the int values stored in Event.Reminder, and the labels are shown
			// through DisplayMemberPath. -1 means no reminder and 0 means the event date itself.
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
			this.reminder.SelectedValue = e.Reminder;
			this.reminder.SelectionChanged += this.reminder_SelectionChanged;
		}

		/// <summary>
		/// Gets or sets event.
		/// </summary>
		public CalendarEvent Event { get; set; }

		/// <summary>
		/// Gets or sets old event.
		/// </summary>
		public CalendarEvent OldEvent { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the window is closed or not.
		/// </summary>
		public bool IsClosed { get; set; }

		/// <summary>
		/// Save button click event.
		/// </summary>
		private void buttonSave_Click(object sender, RoutedEventArgs e)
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
		/// Saves the edited event.
		/// </summary>
		private void Save()
		{
			// Clearing IsNew means that, in a later editing session, closing without saving
			// restores the event instead of removing it.
			this.Event.IsNew = false;
			this.mainWindow.Data.Update(this.Event);
			// Data.Save runs on its own thread, so the UI does not wait for it. toSave is set
			// here, before Close triggers Window_Closing.
			new System.Threading.Thread(this.mainWindow.Data.Save).Start();
			this.toSave = true;
		}

		/// <summary>
		/// Activated event.
		/// </summary>
		private void Window_Activated(object sender, System.EventArgs e)
		{
			// Switching Topmost on and then off brings each window to the front without leaving it
			// pinned. The main window goes first so that this window ends up above it.
			this.mainWindow.Topmost = true;
			this.mainWindow.Topmost = false;
			this.Topmost = true;
			this.Topmost = false;

			this.description.Focus();
		}

		/// <summary>
		/// Moves the window.
		/// </summary>
		private void Move(object sender, MouseButtonEventArgs e)
		{
			this.DragMove();
		}

		/// <summary>
		/// KeyDown event.
		/// </summary>
		private void Window_KeyDown(object sender, KeyEventArgs e)
		{
			// Enter does the same as the Save button. Escape does the same as Cancel, and the
			// closing handler then rolls back the edits.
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
		/// Closing event.
		/// </summary>
		private void Window_Closing(object sender, System.EventArgs e)
		{
			// The rollback path for Cancel, Escape or any other close without saving. A new event
			// is removed from Data. An existing one is put back by updating Data with the OldEvent
			// snapshot.
			if (this.toSave == false)
			{
				if (this.Event.IsNew)
				{
					this.mainWindow.Data.Remove(this.Event);
				}
				else
				{
					this.mainWindow.Data.Update(this.OldEvent);
				}
			}
			// Nothing in this window sets IsClosed back to false, so it stays true once the window
			// has closed.
			this.IsClosed = true;
			this.mainWindow.Activate();
		}

		/// <summary>
		/// Date selected changed event.
		/// </summary>
		private void date_SelectedDateChanged(object sender, DateSelectedChangedRoutedEventArgs e)
		{
			this.Event.Date = this.date.CurrentlySelectedDate;
			// Only when an end date is in use: if the new event date passes the until date, the
			// picker is moved up to it. For example, if until is Mar 5 and the date moves to Mar
			// 8, until becomes Mar 8.
			if (this.isUntil.IsChecked.Value == true && this.until.CurrentlySelectedDate < this.Event.Date)
			{
				this.until.CurrentlySelectedDate = this.Event.Date;
			}
			this.mainWindow.Data.Update(this.Event);
		}

		/// <summary>
		/// Description changed event.
		/// </summary>
		private void description_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
		{
			this.Event.Description = this.description.Text;
			this.mainWindow.Data.Update(this.Event);
		}

		/// <summary>
		/// Color selection changed event.
		/// </summary>
		private void color_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			this.Event.Color = (Color)this.color.SelectedValue;
			this.mainWindow.Data.Update(this.Event);
		}

		/// <summary>
		/// Repeats selection changed event.
		/// </summary>
		private void repeats_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			// Choosing None disables all end-date controls but leaves Event.Until as it was. Any
			// other choice re-enables both options, and enables the picker only if isUntil is
			// checked.
			this.Event.Repeats = (RepeatType)this.repeats.SelectedValue;
			if (this.Event.Repeats == RepeatType.None)
			{
				this.isForever.IsEnabled = false;
				this.isUntil.IsEnabled = false;
				this.until.IsEnabled = false;
			}
			else
			{
				this.isForever.IsEnabled = true;
				this.isUntil.IsEnabled = true;
				if (this.isUntil.IsChecked.Value == true)
				{
					this.until.IsEnabled = true;
				}
				else
				{
					this.until.IsEnabled = false;
				}
			}
			this.mainWindow.Data.Update(this.Event);
		}

		/// <summary>
		/// Forever is checked.
		/// </summary>
		private void isForever_Checked(object sender, RoutedEventArgs e)
		{
			// MinValue is the value the constructor reads back as "forever".
			this.Event.Until = DateTime.MinValue;
			this.until.IsEnabled = false;

			this.mainWindow.Data.Update(this.Event);
		}

		/// <summary>
		/// Until is checked.
		/// </summary>
		private void isUntil_Checked(object sender, RoutedEventArgs e)
		{
			this.until.IsEnabled = true;
			// A picker date earlier than the event date is moved up to the event date. Otherwise
			// the picker date is stored as Until at once.
			if (this.until.CurrentlySelectedDate < this.Event.Date)
			{
				this.until.CurrentlySelectedDate = this.Event.Date;
			}
			else
			{
				this.Event.Until = this.until.CurrentlySelectedDate;
				this.mainWindow.Data.Update(this.Event);
			}
		}

		/// <summary>
		/// Until selected date changed event.
		/// </summary>
		private void until_SelectedDateChanged(object sender, DateSelectedChangedRoutedEventArgs e)
		{
			// Only dates on or after the event date are stored. An earlier pick resets the picker
			// instead. For example, with the event on Mar 10, picking Mar 7 puts the picker back
			// to Mar 10 and leaves Until unchanged.
			if (this.until.CurrentlySelectedDate >= this.Event.Date)
			{
				this.Event.Until = this.until.CurrentlySelectedDate;
				this.mainWindow.Data.Update(this.Event);
			}
			else
			{
				this.until.CurrentlySelectedDate = this.Event.Date;
			}
		}

		/// <summary>
		/// Reminder selection changed event.
		/// </summary>
		private void reminder_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			// Stores the selected dictionary key, which is a day value or -1, not the label.
			this.Event.Reminder = (int)this.reminder.SelectedValue;
			this.mainWindow.Data.Update(this.Event);
		}

		/// <summary>
		/// Expanded event.
		/// </summary>
		private void Expander_Expanded(object sender, RoutedEventArgs e)
		{
			// Grows the border by 138 and fades in the details over 0.25 s. Expander_Collapsed
			// reverses both steps by the same amounts.
			DoubleAnimation opacityExpand = new DoubleAnimation(1, new Duration(TimeSpan.FromSeconds(.25)));
			DoubleAnimation expand = new DoubleAnimation(this.border.Height + 138, new Duration(TimeSpan.FromSeconds(.25)));
			this.details.BeginAnimation(UIElement.OpacityProperty, opacityExpand);
			this.border.BeginAnimation(FrameworkElement.HeightProperty, expand);
		}

		/// <summary>
		/// Collapsed event.
		/// </summary>
		private void Expander_Collapsed(object sender, RoutedEventArgs e)
		{
			DoubleAnimation opacityCollapse = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(.25)));
			DoubleAnimation collapse = new DoubleAnimation(this.border.Height - 138, new Duration(TimeSpan.FromSeconds(.25)));
			this.details.BeginAnimation(UIElement.OpacityProperty, opacityCollapse);
			this.border.BeginAnimation(FrameworkElement.HeightProperty, collapse);
		}
	}
}
