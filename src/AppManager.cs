namespace Light_Calendar
{
	using Microsoft.VisualBasic.ApplicationServices;

	/// <summary>
	/// Starts the application as a single instance: a second start shows the running one.
	/// </summary>
	public class AppManager : WindowsFormsApplicationBase
	{
		/// <summary>
		/// The WPF application.
		/// </summary>
		private App app;

		/// <summary>
		/// Initializes a new instance of the AppManager class.
		/// </summary>
		public AppManager()
		{
			this.IsSingleInstance = true;
		}

		/// <summary>
		/// First start: runs the WPF application until it ends.
		/// </summary>
		/// <returns>False, so that no Windows Forms loop follows.</returns>
		protected override bool OnStartup(StartupEventArgs eventArgs)
		{
			this.app = new App();
			this.app.Run();
			return false;
		}

		/// <summary>
		/// A second start: shows and activates the running instance's main window.
		/// </summary>
		protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
		{
			this.app.Dispatcher.Invoke(() =>
			{
				this.app.MainWindow.Show();
				this.app.MainWindow.Activate();
			});
		}
	}
}
