namespace Light_Calendar.Tests
{
	using System.Windows.Forms;
	using Xunit;

	/// <summary>
	/// The hotkey as Options stores it in the settings and MainWindow reads it back.
	/// </summary>
	public class HotkeyExTests
	{
		/// <summary>
		/// A key with each modifier, and with all of them, comes back the same through ToInt.
		/// </summary>
		[Fact]
		public void ComesBackTheSameThroughToInt()
		{
			// One bit a modifier: Alt, Ctrl, Shift, Windows key; 15 is all four.
			foreach (int modifiers in new int[] { 1, 2, 4, 8, 15 })
			{
				HotkeyEx hotkey = new HotkeyEx(0);
				hotkey.KeyCode = Keys.F5;
				hotkey.Alt = (modifiers & 1) != 0;
				hotkey.Ctrl = (modifiers & 2) != 0;
				hotkey.Shift = (modifiers & 4) != 0;
				hotkey.WindowsKey = (modifiers & 8) != 0;

				HotkeyEx read = new HotkeyEx(hotkey.ToInt());

				Assert.Equal(Keys.F5, read.KeyCode);
				Assert.Equal(hotkey.Alt, read.Alt);
				Assert.Equal(hotkey.Ctrl, read.Ctrl);
				Assert.Equal(hotkey.Shift, read.Shift);
				Assert.Equal(hotkey.WindowsKey, read.WindowsKey);
			}
		}

		/// <summary>
		/// 0 is no hotkey: no key, so MainWindow registers none, and no modifier.
		/// </summary>
		[Fact]
		public void ZeroIsNoHotkey()
		{
			HotkeyEx hotkey = new HotkeyEx(0);

			Assert.Equal(Keys.None, hotkey.KeyCode);
			Assert.False(hotkey.Alt || hotkey.Ctrl || hotkey.Shift || hotkey.WindowsKey);
		}
	}
}
