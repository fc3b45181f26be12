/*
 * Popup that asks the user to rate the app. "Later" only closes it. The store button saves a
 * stored flag so the prompt is not shown again, closes the popup, then opens this package's Play
 * Store page in the system-preferred browser.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace KalsarpaYoga.UI.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RateAppPopUp : PopupPage
    {
        public RateAppPopUp()
        {
            InitializeComponent();
        }

        async void btnLater_Clicked(System.Object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        /// <summary>
        /// Once the user has gone to rate the app, the like prompt is never shown again.
        /// </summary>
        async void btnStore_Clicked(System.Object sender, System.EventArgs e)
        {
            // The stored record is read, changed and written back through the same ISQLite
            // service, so the other fields it holds keep their saved values.
            var appLike = DependencyService.Get<PriteVel.Interfaces.ISQLite>().GetAppLike();
            appLike.IsNeverShow = true;
            DependencyService.Get<PriteVel.Interfaces.ISQLite>().UpdateAppLike(appLike);
            // The popup is popped before the browser opens, so it is already gone when the user
            // comes back to the app.
            await PopupNavigation.Instance.PopAsync(true);
            await Browser.OpenAsync("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName, BrowserLaunchMode.SystemPreferred);
        }
    }
}
