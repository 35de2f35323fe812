namespace Microsoft.Samples.Kinect.SkeletonBasics.Properties
{
    using System.Configuration;

    /// <summary>
    /// The program's user settings
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Exact title of the window that GreenScreenPage mirrors
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string GreenScreenCaptureWindow
        {
            get { return (string)this["GreenScreenCaptureWindow"]; }
            set { this["GreenScreenCaptureWindow"] = value; }
        }
    }
}
