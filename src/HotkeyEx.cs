namespace Light_Calendar
{
	using System.Windows.Forms;

	/// <summary>
	/// A hotkey: one key with its modifiers, kept in the settings as one int.
	/// </summary>
	public class HotkeyEx
	{
		/// <summary>
		/// The bit of the Windows key in the int form; Keys has no flag for it.
		/// </summary>
		private const int WindowsKeyFlag = 0x80000;

		/// <summary>
		/// Initializes a new instance of the HotkeyEx class from the int that ToInt makes.
		/// </summary>
		/// <param name="value">The hotkey as an int; 0 is no hotkey.</param>
		public HotkeyEx(int value)
		{
			Keys keys = (Keys)value;
			this.KeyCode = keys & Keys.KeyCode;
			this.Alt = (keys & Keys.Alt) != 0;
			this.Ctrl = (keys & Keys.Control) != 0;
			this.Shift = (keys & Keys.Shift) != 0;
			this.WindowsKey = (value & WindowsKeyFlag) != 0;
		}

		/// <summary>
		/// Gets or sets the key; None while only modifiers are held.
		/// </summary>
		public Keys KeyCode { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether Alt is held.
		/// </summary>
		public bool Alt { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether Ctrl is held.
		/// </summary>
		public bool Ctrl { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether Shift is held.
		/// </summary>
		public bool Shift { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the Windows key is held.
		/// </summary>
		public bool WindowsKey { get; set; }

		/// <summary>
		/// Gives the hotkey as one int, which the HotkeyEx(int) constructor reads back.
		/// </summary>
		/// <returns>The key code with a flag for each modifier.</returns>
		public int ToInt()
		{
			Keys keys = this.KeyCode & Keys.KeyCode;
			if (this.Alt)
			{
				keys |= Keys.Alt;
			}
			if (this.Ctrl)
			{
				keys |= Keys.Control;
			}
			if (this.Shift)
			{
				keys |= Keys.Shift;
			}
			return this.WindowsKey ? (int)keys | WindowsKeyFlag : (int)keys;
		}
	}
}
