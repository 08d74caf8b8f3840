using System.Windows;

namespace ElviLio.Base.Utils
{
    /// <summary>
    /// The texts of the current language: the string resources of the language dictionaries
    /// merged into the application's resources (SViewBase's, SViewFrame's, the plug-ins').
    /// </summary>
    public static class ControlResource
    {
        /// <summary>
        /// Makes sure a WPF application holds the resources, also where the view is hosted
        /// without one (the ActiveX wrapper); it stays until shut down explicitly.
        /// </summary>
        public static void initSystem()
        {
            if (Application.Current == null)
            {
                new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            }
        }

        /// <summary>
        /// The string stored under the key; the key itself when no dictionary holds it.
        /// </summary>
        public static string FindString(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }
    }
}
