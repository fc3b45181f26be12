/*
 * Generic popup that shows a caller-supplied title and message, with an OK button that closes it.
 */
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

namespace PriteVel.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AlertPopUp : PopupPage
    {
        /// <summary>
        /// InitializeComponent must run first, because it creates the labels that are set next.
        /// </summary>
        public AlertPopUp(string title, string message)
        {
            InitializeComponent();
            lblHeading.Text = title;
            lblSubheading.Text = message;
        }

        async void btnOk_Clicked(System.Object sender, System.EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
