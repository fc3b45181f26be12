/*
 * Popup offering an app update. "Later" closes it, and the store button closes it and then opens
 * the Play Store page for this app's package name.
 */
using Xamarin.Essentials;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace KalsarpaYoga.UI.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppPopUp : PopupPage
    {
        public UpdateAppPopUp()
        {
            InitializeComponent();
        }

        async void btnLater_Clicked(System.Object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        async void btnStore_Clicked(System.Object sender, System.EventArgs e)
        {
            // No record is written here, unlike the rate popup. Closing comes first, so the popup
            // is gone before the browser takes over.
            await PopupNavigation.Instance.PopAsync(true);
            await Browser.OpenAsync("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName, BrowserLaunchMode.SystemPreferred);
        }
    }
}
