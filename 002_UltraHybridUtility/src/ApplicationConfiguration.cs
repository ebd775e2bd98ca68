namespace UltraHybridUtility
{
    static class ApplicationConfiguration
    {
        /// <summary>
        /// Must run before any window is created, or SetCompatibleTextRenderingDefault throws.
        /// </summary>
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
#if NET
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
        }
    }
}
