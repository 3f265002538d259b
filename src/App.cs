namespace Light_Calendar
{
	using System.Windows;

	/// <summary>
	/// Main application, used for xaml.
	/// </summary>
	public class App : Application
	{
		/// <summary>
		/// Start-up event.
		/// </summary>
		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);

			// The main window is created here and not via a StartupUri, so it exists before
			// anything reads Application.Current.MainWindow.
			new MainWindow().Show();
		}
	}
}
