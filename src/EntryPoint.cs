namespace Light_Calendar
{
    using System;
    using Microsoft.VisualBasic.ApplicationServices;

	/// <summary>Entry point of the program.</summary>
    public class EntryPoint
    {
		/// <summary>
		/// Main entry point of the program. Starts the application through the application manager.
		/// </summary>
		/// <param name="args">The command line arguments.</param>
        [STAThread]
        public static void Main(string[] args)
        {
            // The application starts through AppManager, which builds on Microsoft.VisualBasic
            // application services, rather than through App directly.
            AppManager appManager = new AppManager();
            appManager.Run(args);
        }
    }
}
