/*
 * Asks whether the user likes the app: each button resets the stored like counter, closes this
 * popup, then "No" opens a feedback popup and "Yes" a rating popup. The counter reset runs before
 * the close.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace KalsarpaYoga.UI.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LikeAppPopUp : PopupPage
    {

        public LikeAppPopUp()
        {
            InitializeComponent();
        }

        async void btnNo_Clicked(System.Object sender, System.EventArgs e)
        {
            UpdateLikeCount();
            // Awaiting the pop before pushing removes this popup first, so the follow-up popup
            // does not open on top of it.
            await PopupNavigation.Instance.PopAsync(true);
            await PopupNavigation.Instance.PushAsync(new PriteVel.Views.Popups.SendFeedbackPopUp(), true);
        }
        async void btnYes_Clicked(System.Object sender, System.EventArgs e)
        {
            UpdateLikeCount();
            await PopupNavigation.Instance.PopAsync(true);
            await PopupNavigation.Instance.PushAsync(new RateAppPopUp(), true);
        }
        async void btnCantDecide_Clicked(System.Object sender, System.EventArgs e)
        {
            UpdateLikeCount();
            await PopupNavigation.Instance.PopAsync(true);
        }

        void UpdateLikeCount()
        {
            var appLike = DependencyService.Get<PriteVel.Interfaces.ISQLite>().GetAppLike();
            // Records flagged IsNeverShow are left untouched; otherwise LikeCount goes to zero and
            // is written back.
            if (!(appLike.IsNeverShow))
            {
                appLike.LikeCount = 0;
                DependencyService.Get<PriteVel.Interfaces.ISQLite>().UpdateAppLike(appLike);
            }
        }
    }
}
