/*
 * Wraps the Plugin.Settings store as static properties, each keyed by its own property name
 * through nameof. When nothing is stored, a read returns the default given in the getter: null for
 * strings, zero for counters, false, DateTime.MinValue, or "en" for the language. Renaming a
 * property changes its key, so values saved under the old name are no longer read.
 */
using System;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace CyveVel.Helpers
{
    /// <summary>
    /// Values kept on the device across restarts.
    /// </summary>
    public static class Settings
    {
        private static ISettings AppSettings
        {
            get { return CrossSettings.Current; }
        }

        public static string PersonId
        {
            // The cast makes the default a string, so the string overload of GetValueOrDefault is
            // used.
            get { return AppSettings.GetValueOrDefault(nameof(PersonId), (string)null); }
            set { AppSettings.AddOrUpdateValue(nameof(PersonId), value); }
        }

        public static string LoginUser
        {
            get { return AppSettings.GetValueOrDefault(nameof(LoginUser), (string)null); }
            set { AppSettings.AddOrUpdateValue(nameof(LoginUser), value); }
        }

        public static string LoginUserPassword
        {
            get { return AppSettings.GetValueOrDefault(nameof(LoginUserPassword), (string)null); }
            set { AppSettings.AddOrUpdateValue(nameof(LoginUserPassword), value); }
        }

        public static string DefaultLanguage
        {
            // Defaults to "en", the value the pages compare against to pick left-to-right text.
            get { return AppSettings.GetValueOrDefault(nameof(DefaultLanguage), "en"); }
            set { AppSettings.AddOrUpdateValue(nameof(DefaultLanguage), value); }
        }

        public static int BadgeNumber
        {
            get { return AppSettings.GetValueOrDefault(nameof(BadgeNumber), 0); }
            set { AppSettings.AddOrUpdateValue(nameof(BadgeNumber), value); }
        }

        /// <summary>
        /// The survey is asked again from this date on.
        /// </summary>
        public static DateTime Currentdate
        {
            // DateTime.MinValue stands for never set and is earlier than any date that can be
            // stored.
            get { return AppSettings.GetValueOrDefault(nameof(Currentdate), DateTime.MinValue); }
            set { AppSettings.AddOrUpdateValue(nameof(Currentdate), value); }
        }

        public static int RegisterNumber
        {
            get { return AppSettings.GetValueOrDefault(nameof(RegisterNumber), 0); }
            set { AppSettings.AddOrUpdateValue(nameof(RegisterNumber), value); }
        }

        /// <summary>
        /// This class has no setter for it, so it reads false until the "IsLoggedIn" key holds a
        /// value.
        /// </summary>
        public static bool IsLoggedIn
        {
            get { return AppSettings.GetValueOrDefault(nameof(IsLoggedIn), false); }
        }

        public static string UserResponse
        {
            get { return AppSettings.GetValueOrDefault(nameof(UserResponse), (string)null); }
        }
    }
}
