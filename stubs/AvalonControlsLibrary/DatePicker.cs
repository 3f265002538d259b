// Stand-in for AvalonControlsLibrary's DatePicker, which no package registry serves. It holds only
// what Light Calendar calls, and hands the real work to WPF's own System.Windows.Controls.DatePicker.
namespace AC.AvalonControlsLibrary.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// A date picker whose date is always set.
	/// </summary>
	public class DatePicker : ContentControl
	{
		/// <summary>
		/// WPF's date picker, which shows and picks the date.
		/// </summary>
		private System.Windows.Controls.DatePicker picker;

		/// <summary>
		/// The date last taken from the picker.
		/// </summary>
		private DateTime selectedDate;

		/// <summary>
		/// Initializes a new instance of the DatePicker class, showing today.
		/// </summary>
		public DatePicker()
		{
			this.selectedDate = DateTime.Today;
			this.picker = new System.Windows.Controls.DatePicker();
			this.picker.SelectedDate = this.selectedDate;
			this.picker.SelectedDateChanged += this.picker_SelectedDateChanged;
			this.Content = this.picker;
		}

		/// <summary>
		/// Raised whenever CurrentlySelectedDate changes, by the user or by code.
		/// </summary>
		public event EventHandler<DateSelectedChangedRoutedEventArgs> SelectedDateChanged;

		/// <summary>
		/// Gets or sets the selected date.
		/// </summary>
		public DateTime CurrentlySelectedDate
		{
			get
			{
				return this.selectedDate;
			}
			set
			{
				this.picker.SelectedDate = value;
			}
		}

		/// <summary>
		/// Takes the picker's new date and raises SelectedDateChanged; a cleared date is put back.
		/// </summary>
		private void picker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
		{
			if (this.picker.SelectedDate == null)
			{
				this.picker.SelectedDate = this.selectedDate;
			}
			else if (this.picker.SelectedDate.Value != this.selectedDate)
			{
				this.selectedDate = this.picker.SelectedDate.Value;
				if (this.SelectedDateChanged != null)
				{
					this.SelectedDateChanged(this, new DateSelectedChangedRoutedEventArgs());
				}
			}
		}
	}

	/// <summary>
	/// Arguments of DatePicker.SelectedDateChanged.
	/// </summary>
	public class DateSelectedChangedRoutedEventArgs : RoutedEventArgs
	{
	}
}
