/*
 * Each test starts the app on a Phone and checks what the device shows, what lands in its SQLite
 * database, or which page or popup is on top. LaunchNextDay builds a data folder whose store check
 * is due, then relaunches against a StandInServers listing. Every Phone is disposed before the
 * next launch, so popups, the offline switch and the player never carry over from one launch to
 * the next. Because fresh is the default, each test begins from an empty data folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Graphics.Drawables;
using KalsarpaYoga.UI.PopUps;
using PriteVel.Views;
using PriteVel.Views.Popups;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static PriteVel.Tests.Phone;

namespace PriteVel.Tests
{
    public class LaunchTests
    {
        [Fact]
        public void FirstLaunchCopiesAndUpgradesTheDatabaseThenEachLaunchIsCounted()
        {
            using (var phone = Launch())
            {
                Assert.Contains("[toast] Welcome to PriteVel", phone.Screen);
                Assert.Equal(1, Db<int>("SELECT version FROM version"));
                Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), Db<string>("SELECT showDate FROM appUpdate"));
                Assert.Equal(1, Db<int>("SELECT likeCount FROM applike"));
                Assert.Equal(6, phone.Items("CategoryFlowList").Count());
            }
            // fresh: false keeps the data folder, so this second launch raises the count that the
            // first launch left at 1.
            using (Launch(fresh: false))
                Assert.Equal(2, Db<int>("SELECT likeCount FROM applike"));
        }

        /// <summary>Launches on a later day than the last store check, with the store at this version.</summary>
        static Phone LaunchNextDay(StandInServers store)
        {
            // The first launch creates the database, so the row that the next line backdates
            // exists.
            Launch().Dispose();
            // Sets a past date so the next launch finds no check made today.
            Db<int>("UPDATE appUpdate SET showDate = '01/01/2000'");
            return Launch(fresh: false, servers: store.Address);
        }

        [Fact]
        public void OnANewDayANewerStoreVersionShowsTheUpdatePopupOnce()
        {
            using (var store = new StandInServers(FreeAddress(), new Dictionary<string, string> { ["com.pritevel.app"] = "1.1" }))
            {
                using (var phone = LaunchNextDay(store))
                {
                    // WaitFor polls for about ten seconds, because the popup only appears once the
                    // store answers.
                    Assert.True(WaitFor(() => TopPopup is UpdateAppPopUp));
                    Click(TopPopup, "btnStore");
                    Assert.Contains("[browser] http://play.google.com/store/apps/details?id=com.pritevel.app", phone.Screen);
                    // Pressing the button stores today's date, and that date is what keeps the
                    // launch below from showing the popup again.
                    Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), Db<string>("SELECT showDate FROM appUpdate"));
                }
                using (Launch(fresh: false, servers: store.Address))
                {
                    // Gives a popup that would arrive after the fetch a second to appear before
                    // TopPopup is checked.
                    Thread.Sleep(1000);
                    Assert.Null(TopPopup);
                }
            }
        }

        [Fact]
        public void TheSameStoreVersionOrAnUnreachableStoreShowsNothing()
        {
            using (var store = new StandInServers(FreeAddress(), new Dictionary<string, string> { ["com.pritevel.app"] = "1.0" }))
            {
                using (LaunchNextDay(store))
                {
                    Thread.Sleep(1000);
                    Assert.Null(TopPopup);
                }
                // Closes the listener, so the second LaunchNextDay points at an address where
                // nothing answers.
                store.Dispose();
                using (LaunchNextDay(store))
                {
                    Thread.Sleep(1000);
                    Assert.Null(TopPopup);
                }
            }
        }

        [Fact]
        public void OfflineTheAppOpensOnTheNoInternetPageUntilTryAgainFindsAConnection()
        {
            Connectivity.IsOffline = true;
            using (Launch())
            {
                var navigation = (NavigationPage)Application.Current.MainPage;
                var page = Assert.IsType<NointernetPage>(navigation.CurrentPage);
                page.Descendants().OfType<Button>().Single().SendClicked();
                // Still offline, a tap yields a new NointernetPage rather than the same one.
                Assert.NotSame(page, Assert.IsType<NointernetPage>(navigation.CurrentPage));

                Connectivity.IsOffline = false;
                navigation.CurrentPage.Descendants().OfType<Button>().Single().SendClicked();
                Assert.IsType<MainPage>(navigation.CurrentPage);
                // Only MainPage is left on the stack, so no NointernetPage stays beneath it.
                Assert.Single(navigation.Navigation.NavigationStack);
            }
        }

        [Fact]
        public void EveryEditorGetsATransparentBackground()
        {
            using (Launch())
            {
                var editor = new SendFeedbackPopUp().FindByName<Editor>("txtFeedback");
                // Launch has to run first: Forms.Init registers the renderers named by
                // ExportRenderer attributes, and this looks up the one for Editor.
                var renderer = Registrar.Registered.GetHandlerForObject<EditorRenderer>(editor);
                // SetElement is what runs the renderer's OnElementChanged, which sets the
                // background that the next line checks.
                renderer.SetElement(editor);
                Assert.Equal(Android.Graphics.Color.Transparent, Assert.IsType<ColorDrawable>(renderer.Control.Background).Color);
            }
        }
    }
}
