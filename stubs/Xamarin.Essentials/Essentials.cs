// Stand-in for the phone's side of Xamarin.Essentials (the package's netstandard build throws on
// a PC): the network state, and a browser and dialer that print the address they would open.
// Only the members the app calls; enum values match the package's.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Internet = 4
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0
    }

    public static class Connectivity
    {
        static NetworkAccess? setAccess;

        /// <summary>Internet while the machine has a network interface up besides loopback.</summary>
        public static NetworkAccess NetworkAccess =>
            setAccess ?? (NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                ? NetworkAccess.Internet : NetworkAccess.None);

        /// <summary>For a test: the answer to give from now on, or null to read the machine again.</summary>
        public static void SetNetworkAccess(NetworkAccess? access)
        {
            setAccess = access;
        }
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("[opens] " + uri);
            return Task.CompletedTask;
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine("[opens] " + uri);
            return Task.CompletedTask;
        }
    }
}
