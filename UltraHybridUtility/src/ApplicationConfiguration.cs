namespace UltraHybridUtility
{
    static class ApplicationConfiguration
    {
        /// <summary>
        /// The font the forms were laid out with, .NET's default. The forms share this one
        /// instance, so a form finalized undisposed never meets its font already finalized.
        /// </summary>
        public static readonly Font DefaultFont = new Font("Segoe UI", 9F);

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
