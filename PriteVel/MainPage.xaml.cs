/*
 * Builds the navigation drawer of a master-detail page and reacts to taps on its entries. The
 * constructor fills a list of menu items, each with a numeric id, binds it to the drawer list and
 * shows a Home page inside a navigation page as the detail. Tapping an entry runs the case that
 * matches the item's id. That action may open a web or store page, push a feedback popup or open
 * the system share sheet. It then sets the drawer state and clears the list selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PriteVel.UI.Views;
using PriteVel.Classes;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using PriteVel.Views.Popups;
using Rg.Plugins.Popup.Services;
using Plugin.Share.Abstractions;
using Plugin.Share;

namespace PriteVel
{
    [DesignTimeVisible(false)]
    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Menu entries bound to the drawer; each id selects the case run in Handle_ItemTapped, so
        /// changing an id here changes which action the entry triggers.
        /// </summary>
        public List<MasterPageItem> _menuList { get; set; }

        public MainPage()
        {
            InitializeComponent();
            // Starts with the drawer closed so the detail page is shown first.
            this.IsPresented = false;

            _menuList = new List<MasterPageItem>();

            _menuList.Add(new MasterPageItem { id = 1, Title = "Home", Icon = "Home.png" });
            // Ids need not be consecutive; an entry only gets an action through a matching case in
            // Handle_ItemTapped.
            _menuList.Add(new MasterPageItem { id = 3, Title = "Rate Us", Icon = "SendFeedback.png" });
            _menuList.Add(new MasterPageItem { id = 4, Title = "Send Feedback ", Icon = "sendfeed.png" });
            _menuList.Add(new MasterPageItem { id = 5, Title = "Other Apps", Icon = "otherapp.png" });
            _menuList.Add(new MasterPageItem { id = 6, Title = "Obralin Website", Icon = "website.png" });
            _menuList.Add(new MasterPageItem { id = 7, Title = "Youtube Page", Icon = "you.png" });
            _menuList.Add(new MasterPageItem { id = 8, Title = "Facebook Page", Icon = "facebook.png" });
            _menuList.Add(new MasterPageItem { id = 9, Title = "Share Application", Icon = "share.png" });

            navigationDrawerList.ItemsSource = _menuList;
            Detail = new NavigationPage(new Home());
        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The tapped item is cast to MasterPageItem, so the list must only hold that type.
            switch(((MasterPageItem)e.Item).id)
            {
                case 1:
                    this.IsPresented = false;
                    break;
                case 2:
                    await Browser.OpenAsync("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName, BrowserLaunchMode.SystemPreferred);
                    IsPresented = true;
                    break;
                case 3:
                    // Builds the store listing address from this app's own package name and hands
                    // it to the platform URI handler rather than the Browser API.
                    Device.OpenUri(new System.Uri("http://play.google.com/store/apps/details?id=" + AppInfo.PackageName));
                    this.IsPresented = false;
                    break;
                case 4:
                    // Shows the feedback form as a popup on top of the current page before the
                    // drawer closes.
                    await PopupNavigation.Instance.PushAsync(new SendFeedbackPopUp());
                    this.IsPresented = false;
                    break;
                case 5:

                    await Browser.OpenAsync("https://play.google.com/store/apps/developer?id=Sample+Apps+Studio",
                        BrowserLaunchMode.SystemPreferred);
                    this.IsPresented = false;
                    break;
                case 6:

                    await Browser.OpenAsync("https://www.starchart.example/",
                        BrowserLaunchMode.SystemPreferred);
                    this.IsPresented = false;
                    break;

                case 7:

                    await Browser.OpenAsync("https://www.youtube.com/user/starchartweb",
                        BrowserLaunchMode.SystemPreferred);
                    this.IsPresented = false;
                    break;
                case 8:

                    await Browser.OpenAsync("https://www.facebook.com/starchart/",
                        BrowserLaunchMode.SystemPreferred);
                    this.IsPresented = false;
                    break;
                case 9:

                   // Opens the system share sheet with a message linking to this app's store
                   // listing.
                   await CrossShare.Current.Share(new ShareMessage
                    {
                        Text = "I liked this app 'PriteVel' for Android phones! Click on the link below to try it out" + Environment.NewLine + "URL:",
                        Title = "PriteVel",
                        Url = "https://play.google.com/store/apps/details?id=" + AppInfo.PackageName
                    });
                    this.IsPresented = false;
                    break;

            }
            ((ListView)sender).SelectedItem = null;
        }
    }
}
