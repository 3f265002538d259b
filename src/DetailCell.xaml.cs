namespace Light_Calendar
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	/// <summary>
	/// User control for events of a given date.
	/// </summary>
	public partial class DetailCell : UserControl
	{
		/// <summary>
		/// Main window.
		/// </summary>
		private MainWindow mainWindow;

		/// <summary>
		/// Initializes a new instance of the DetailCell class.
		/// </summary>
		public DetailCell()
		{
			this.InitializeComponent();

			this.mainWindow = (MainWindow)Application.Current.MainWindow;
		}

		/// <summary>
		/// Double-click event to open a new event.
		/// </summary>
		private void ScrollViewer_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Only one event is edited at a time; a double-click while editing is swallowed and
			// does nothing.
			if (this.mainWindow.IsEditing == false)
			{
				this.mainWindow.New(this.mainWindow.FocusedDate);
			}
			// Marked handled even when ignored so the double-click does not also reach parent
			// elements.
			e.Handled = true;
		}

		private void new_Click(object sender, RoutedEventArgs e)
		{
			if (!this.mainWindow.IsEditing)
			{
				this.mainWindow.New(this.mainWindow.FocusedDate);
			}
		}

		private void today_Click(object sender, RoutedEventArgs e)
		{
			mainWindow.FocusDate(DateTime.Today);
		}
	}
}
