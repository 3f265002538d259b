namespace Light_Calendar.Properties
{
	using System.Configuration;
	using System.Windows.Media;

	/// <summary>
	/// The user's settings, kept between runs.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// The one instance of the settings.
		/// </summary>
		private static Settings defaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());

		/// <summary>
		/// Gets the one instance of the settings.
		/// </summary>
		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the program starts with Windows.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool autostart
		{
			get
			{
				return (bool)this["autostart"];
			}
			set
			{
				this["autostart"] = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the main window hides when another window is activated.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("False")]
		public bool autohide
		{
			get
			{
				return (bool)this["autohide"];
			}
			set
			{
				this["autohide"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the hotkey, as HotkeyEx.ToInt makes it; 0 is none.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("0")]
		public int hotkey
		{
			get
			{
				return (int)this["hotkey"];
			}
			set
			{
				this["hotkey"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the colour of new events.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("#FFFFFFCC")]
		public Color color
		{
			get
			{
				return (Color)this["color"];
			}
			set
			{
				this["color"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the days before a new event that it is reminded of; -1 is none.
		/// </summary>
		[UserScopedSetting]
		[DefaultSettingValue("-1")]
		public int reminder
		{
			get
			{
				return (int)this["reminder"];
			}
			set
			{
				this["reminder"] = value;
			}
		}
	}
}
