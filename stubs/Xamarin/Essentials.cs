// Stand-in for Xamarin.Essentials (no registry serves it here): network state set by the host, version from the app assembly.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace Xamarin.Essentials;

public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

public static class Connectivity
{
    // Internet unless the host says the device is offline.
    public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
}

// Version of the assembly of Application.Current's type (else the entry assembly): "Major.Minor" and the Build number.
public static class VersionTracking
{
    static Version AppVersion => (Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly())?.GetName().Version ?? new Version(1, 0);
    public static string CurrentVersion => $"{AppVersion.Major}.{AppVersion.Minor}";
    public static string CurrentBuild => Math.Max(0, AppVersion.Build).ToString();
}

public static class Permissions { }
