/*
 * A popup page that only loads its compiled XAML layout; code elsewhere has to show and dismiss
 * it.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadScreen : PopupPage
    {
        public LoadScreen()
        {
            InitializeComponent();
        }
    }
}
