using Xamarin.Forms;

namespace PriteVel.Classes
{
    /// <summary>
    /// Stand-in for the ad banner: ads are not rebuilt here, so this is an empty view that only
    /// holds the banner's place on the home page.
    /// </summary>
    public class AdBanner1 : ContentView
    {
    }
}
