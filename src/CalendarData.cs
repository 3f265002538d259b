namespace Light_Calendar
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Windows.Media;
	using System.Xml.Linq;

	/// <summary>
	/// The events of the calendar, and the file in the user's application data folder that keeps them.
	/// </summary>
	public class CalendarData
	{
		/// <summary>
		/// The stored events, each a copy that nothing else changes. Only the UI thread changes the
		/// list, under its lock, so that Save can copy it from another thread.
		/// </summary>
		private List<CalendarEvent> events;

		/// <summary>
		/// Held while the file is written, so that two saves do not write it at once.
		/// </summary>
		private object fileLock;

		/// <summary>
		/// The file that keeps the events.
		/// </summary>
		private string path;

		/// <summary>
		/// Initializes a new instance of the CalendarData class with the events in the file; no file
		/// yet gives an empty calendar.
		/// </summary>
		public CalendarData()
		{
			this.events = new List<CalendarEvent>();
			this.fileLock = new object();
			this.path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Light Calendar", "events.xml");
			if (File.Exists(this.path))
			{
				foreach (XElement element in XDocument.Load(this.path).Root.Elements("event"))
				{
					CalendarEvent e = new CalendarEvent();
					e.Id = (Guid)element.Attribute("id");
					e.Date = (DateTime)element.Attribute("date");
					e.Description = (string)element.Attribute("description");
					e.Color = (Color)ColorConverter.ConvertFromString((string)element.Attribute("color"));
					e.Repeats = (RepeatType)Enum.Parse(typeof(RepeatType), (string)element.Attribute("repeats"));
					e.Until = (DateTime)element.Attribute("until");
					e.Reminder = (int)element.Attribute("reminder");
					this.events.Add(e);
				}
			}
		}

		/// <summary>
		/// Raised when an event is stored, changed or removed.
		/// </summary>
		public event EventHandler Changed;

		/// <summary>
		/// Stores the state of an event as the stored event with its identity, or adds it.
		/// </summary>
		/// <param name="e">Event to store.</param>
		public void Update(CalendarEvent e)
		{
			lock (this.events)
			{
				int index = this.events.FindIndex(stored => stored.Id == e.Id);
				if (index < 0)
				{
					this.events.Add(new CalendarEvent(e));
				}
				else
				{
					this.events[index] = new CalendarEvent(e);
				}
			}
			this.OnChanged();
		}

		/// <summary>
		/// Removes the stored event with the identity of an event.
		/// </summary>
		/// <param name="e">Event to remove.</param>
		public void Remove(CalendarEvent e)
		{
			lock (this.events)
			{
				this.events.RemoveAll(stored => stored.Id == e.Id);
			}
			this.OnChanged();
		}

		/// <summary>
		/// Writes the events to the file; a new event that is not saved yet is left out.
		/// </summary>
		public void Save()
		{
			lock (this.fileLock)
			{
				List<CalendarEvent> copy;
				lock (this.events)
				{
					copy = new List<CalendarEvent>(this.events);
				}
				XElement root = new XElement("events");
				foreach (CalendarEvent e in copy)
				{
					if (!e.IsNew)
					{
						root.Add(new XElement(
							"event",
							new XAttribute("id", e.Id),
							new XAttribute("date", e.Date),
							new XAttribute("description", e.Description),
							new XAttribute("color", e.Color.ToString()),
							new XAttribute("repeats", e.Repeats),
							new XAttribute("until", e.Until),
							new XAttribute("reminder", e.Reminder)));
					}
				}
				Directory.CreateDirectory(Path.GetDirectoryName(this.path));
				root.Save(this.path);
			}
		}

		/// <summary>
		/// Gives the events that occur on a date.
		/// </summary>
		/// <param name="date">The date.</param>
		/// <returns>The events, in the order they were stored.</returns>
		public List<CalendarEvent> EventsOn(DateTime date)
		{
			return this.events.FindAll(e => Occurs(e, date));
		}

		/// <summary>
		/// Gives the events due for a reminder on a day: those with an occurrence within their
		/// Reminder days from that day.
		/// </summary>
		/// <param name="day">The day.</param>
		/// <returns>Each event due, with the date of its next occurrence.</returns>
		public List<KeyValuePair<DateTime, CalendarEvent>> Reminders(DateTime day)
		{
			List<KeyValuePair<DateTime, CalendarEvent>> due = new List<KeyValuePair<DateTime, CalendarEvent>>();
			foreach (CalendarEvent e in this.events)
			{
				for (int days = 0; days <= e.Reminder; days++)
				{
					if (Occurs(e, day.AddDays(days)))
					{
						due.Add(new KeyValuePair<DateTime, CalendarEvent>(day.AddDays(days), e));
						break;
					}
				}
			}
			return due;
		}

		/// <summary>
		/// Tells whether an event occurs on a date: on its Date, or when it repeats from its Date on
		/// and not after Until, unless Until is DateTime.MinValue.
		/// </summary>
		/// <param name="e">The event.</param>
		/// <param name="date">The date.</param>
		/// <returns>True when it occurs.</returns>
		private static bool Occurs(CalendarEvent e, DateTime date)
		{
			if (e.Repeats == RepeatType.None)
			{
				return date == e.Date;
			}
			if (date < e.Date || (e.Until != DateTime.MinValue && date > e.Until))
			{
				return false;
			}
			switch (e.Repeats)
			{
				case RepeatType.Weekly:
					return (date - e.Date).Days % 7 == 0;
				case RepeatType.Monthly:
					return date.Day == e.Date.Day;
				case RepeatType.Yearly:
					return date.Day == e.Date.Day && date.Month == e.Date.Month;
				default:
					// Daily.
					return true;
			}
		}

		/// <summary>
		/// Raises Changed.
		/// </summary>
		private void OnChanged()
		{
			if (this.Changed != null)
			{
				this.Changed(this, EventArgs.Empty);
			}
		}
	}
}
