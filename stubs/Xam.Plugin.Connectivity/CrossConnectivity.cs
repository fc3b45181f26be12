// Stand-in for the Xam.Plugin.Connectivity package, which is not served here: it answers from the
// same network state as the Xamarin.Essentials stand-in, so one switch puts the device offline.
namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        public bool IsConnected =>
            Xamarin.Essentials.Connectivity.NetworkAccess == Xamarin.Essentials.NetworkAccess.Internet;
    }
}
