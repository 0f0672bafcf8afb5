/*
 * Detects Windows XP (NT 5.1) and Vista (NT 6.0) by reading the platform and version from
 * Environment.OSVersion. BindingExtensions uses these checks to decide whether to force a proxy.
 */
using System;

namespace Regon {
    public static class OperatingSystemExtensions {
        public static bool IsWindowsXp(this OperatingSystem operatingSystem) {
            return Environment.OSVersion.Platform == PlatformID.Win32NT &&
                   Environment.OSVersion.Version.Major == 5 &&
                   Environment.OSVersion.Version.Minor == 1;
        }

        public static bool IsWindowsVista(this OperatingSystem operatingSystem) {
            return Environment.OSVersion.Platform == PlatformID.Win32NT &&
                   Environment.OSVersion.Version.Major == 6 &&
                   Environment.OSVersion.Version.Minor == 0;
        }
    }
}
