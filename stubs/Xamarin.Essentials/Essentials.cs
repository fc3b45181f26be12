// Stand-in for the parts of Xamarin.Essentials that the app calls: the served package throws for
// them off a device. Connectivity answers from this machine's network interfaces, AppInfo from the
// app's Android manifest, and Browser prints the link that it opens.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { None, Local, Internet }

    public enum ConnectionProfile { Ethernet, WiFi }

    public static class Connectivity
    {
        /// <summary>Puts the device offline, as airplane mode does.</summary>
        public static bool IsOffline { get; set; }

        static IEnumerable<NetworkInterface> Connections() => IsOffline
            ? Enumerable.Empty<NetworkInterface>()
            : NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up
                && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);

        public static NetworkAccess NetworkAccess =>
            Connections().Any() ? NetworkAccess.Internet : IsOffline ? NetworkAccess.None : NetworkAccess.Local;

        public static IEnumerable<ConnectionProfile> ConnectionProfiles => Connections()
            .Select(n => n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ? ConnectionProfile.WiFi : ConnectionProfile.Ethernet)
            .Distinct().ToList();
    }

    public static class AppInfo
    {
        static readonly XNamespace Android = "http://schemas.android.com/apk/res/android";
        static XElement Manifest => XDocument.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml")).Root;

        public static string PackageName => (string)Manifest.Attribute("package");

        public static string VersionString => (string)Manifest.Attribute(Android + "versionName");
    }

    public enum BrowserLaunchMode { SystemPreferred }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("[browser] " + uri);
            return Task.CompletedTask;
        }
    }
}
