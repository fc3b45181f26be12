/*
 * Sets up the app's data at startup, then picks its first page. It opens or creates the SQLite
 * database through the dependency service and loads the mantras, last played audio and repeat
 * count into shared globals. It then runs any pending upgrade, counts the launch for the like
 * prompt, and checks the store version at most once a day. The globals are loaded before UpgradeDB
 * runs, so they are read from the database as it was before any upgrade.
 */
using PriteVel.Interfaces;
using Plugin.Connectivity;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PriteVel
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            DependencyService.Get<ISQLite>().GetConnectionWithCreateDatabase();
            Classes.Globals.Mantras = DependencyService.Get<ISQLite>().GetCategoryDetailsWithAudio();
            Classes.Globals.LastPlayedModel = DependencyService.Get<ISQLite>().GetLastPlayedAudio();
            Classes.Globals.PlayTime = DependencyService.Get<ISQLite>().GetRepeatAudioNo().RepeatNo;

            UpgradeDB();
            // With no connection the app opens on the no-internet page, whose Try Again needs a
            // NavigationPage around it.
            MainPage = CrossConnectivity.Current.IsConnected ? (Page)new PriteVel.MainPage() : new NavigationPage(new Views.NointernetPage());
        }

        void UpgradeDB()
        {
            // Upgrades only while the stored version is below DATABASE_VERSION.
            if (Classes.Globals.GetDatabaseVersion() < Classes.Globals.DATABASE_VERSION)
            {
                Classes.Globals.UpgradeDB();
            }

            UpdateLikeAndUpdateTable();
        }

        void UpdateLikeAndUpdateTable()
        {
            var appLike = DependencyService.Get<ISQLite>().GetAppLike();
            // Once IsNeverShow is set, the launch count stops growing.
            if (!appLike.IsNeverShow)
            {
                appLike.LikeCount = appLike.LikeCount + 1;
                DependencyService.Get<ISQLite>().UpdateAppLike(appLike);
            }

            var appUpdate = DependencyService.Get<ISQLite>().GetAppUpdate();

            // Because the date is formatted to the day, ShowDate differs from it only on the first
            // launch of each new calendar day.
            string currentDate = DateTime.Now.ToString("dd/MM/yyyy");
            if (appUpdate.ShowDate != currentDate)
            {
                appUpdate.ShowDate = currentDate;
                DependencyService.Get<ISQLite>().UpdateAppUpdate(appUpdate);
                Classes.Globals.GetAndroidStoreAppVersion();
            }
        }


        protected override void OnStart()
        {
            DependencyService.Get<ISQLite>().TostMessage("Welcome to PriteVel");
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

      
    }
}
