using System;
using Microsoft.Win32;

namespace Garlevex
{
    /// <summary>Liest und schreibt Werte des Programms unter HKEY_CURRENT_USER\Software\[PKtName]\[section].</summary>
    public static class RegistryHandler
    {
        private static string Pfad(string section) => @"Software\" + MyFunctions.PKtName + @"\" + section;

        public static string ReadValue(string section, string key, string defaultValue)
        {
            // OpenSubKey opens read-only and returns null for a missing key, so a missing key or
            // value yields defaultValue.
            using (RegistryKey schluessel = Registry.CurrentUser.OpenSubKey(Pfad(section)))
                return schluessel?.GetValue(key)?.ToString() ?? defaultValue;
        }

        public static void WriteValue(string section, string key, string value)
        {
            // CreateSubKey creates the key path if needed, and a null value is stored as "".
            using (RegistryKey schluessel = Registry.CurrentUser.CreateSubKey(Pfad(section)))
                schluessel.SetValue(key, value ?? "");
        }
    }

    public static class OSVersionHelper
    {
        /// <summary>true unter Windows 7 (6.1) oder neuer.</summary>
        public static bool IsWindows7OrLater() =>
            Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 1);
    }
}
