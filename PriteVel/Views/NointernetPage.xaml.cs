/*
 * A full-screen page with no navigation bar. A button click checks connectivity, then swaps this
 * page for the main page when online or for a fresh copy of itself when offline.
 */
using Plugin.Connectivity;
using System;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;

namespace PriteVel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NointernetPage : ContentPage
    {
        public NointernetPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        private void checkinternet_Click(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected == true)
            {
                Navigation.PushAsync(new PriteVel.MainPage());
                Navigation.RemovePage(this);
            }
            else
            {
                // Removing this page after the push stops repeated offline taps from piling up
                // copies on the stack.
                Navigation.PushAsync(new NointernetPage());
                Navigation.RemovePage(this);
            }



        }
    }
}
