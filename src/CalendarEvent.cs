namespace Light_Calendar
{
	using System;
	using System.Windows.Media;

	/// <summary>
	/// An event of the calendar.
	/// </summary>
	public class CalendarEvent
	{
		/// <summary>
		/// Initializes a new instance of the CalendarEvent class, with an identity of its own.
		/// </summary>
		public CalendarEvent()
		{
			this.Id = Guid.NewGuid();
		}

		/// <summary>
		/// Initializes a new instance of the CalendarEvent class as a copy of an event, with its identity.
		/// </summary>
		/// <param name="e">Event to copy.</param>
		public CalendarEvent(CalendarEvent e)
		{
			this.Id = e.Id;
			this.Date = e.Date;
			this.Description = e.Description;
			this.Color = e.Color;
			this.Repeats = e.Repeats;
			this.Until = e.Until;
			this.Reminder = e.Reminder;
			this.IsNew = e.IsNew;
		}

		/// <summary>
		/// Gets or sets the identity that copies of the event share.
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// Gets or sets the date of the event, the first one when it repeats.
		/// </summary>
		public DateTime Date { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the colour.
		/// </summary>
		public Color Color { get; set; }

		/// <summary>
		/// Gets or sets how often the event repeats.
		/// </summary>
		public RepeatType Repeats { get; set; }

		/// <summary>
		/// Gets or sets the last date the event repeats on; DateTime.MinValue repeats it forever.
		/// </summary>
		public DateTime Until { get; set; }

		/// <summary>
		/// Gets or sets the days before the date that it is reminded of; -1 is none, 0 is on the day.
		/// </summary>
		public int Reminder { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the event is new and not saved yet.
		/// </summary>
		public bool IsNew { get; set; }
	}
}
