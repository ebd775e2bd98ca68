namespace UltraHybridUtility
{
    static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            ApplicationConfiguration.Initialize();
            // Blocks until FormMain closes. Windows Forms needs the STA thread set above.
            Application.Run(new FormMain());
        }
    }
}
