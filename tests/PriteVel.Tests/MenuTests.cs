/*
 * Checks the side menu rows, the feedback popup and the prompt that asks whether the user likes
 * the app. TapMenuRow finds a drawer row by its item id and opens the drawer first, so tests can
 * see whether a row closes it. The feedback tests point Globals.FeedbackServer at local listeners
 * to get success, a bad answer, a slow server and an unreachable one. The like-prompt test builds
 * up its launch count by relaunching and then resets it by updating the applike table directly.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using KalsarpaYoga.UI.PopUps;
using PriteVel.Classes;
using PriteVel.Views;
using PriteVel.Views.Popups;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static PriteVel.Tests.Phone;

namespace PriteVel.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// Store address that both menu row 3 and the rate popup's store button open.
        /// </summary>
        const string StoreListing = "http://play.google.com/store/apps/details?id=com.pritevel.app";

        static void TapMenuRow(int id)
        {
            var main = (MainPage)Application.Current.MainPage;
            main.IsPresented = true;
            // The row is found by matching id in _menuList, so tests name rows by id rather than
            // by position in the list.
            main.FindByName<ListView>("navigationDrawerList").NotifyRowTapped(main._menuList.FindIndex(i => i.id == id), null);
        }

        [Fact]
        public void SideMenuRowsCloseTheDrawerOpenTheirLinksTheFeedbackAndTheShareSheet()
        {
            using (var phone = Launch())
            {
                var main = (MainPage)Application.Current.MainPage;
                // Row 1 only closes the drawer, row 3 opens the store listing, and row 4 opens the
                // feedback popup and closes the drawer.
                TapMenuRow(1);
                Assert.False(main.IsPresented);
                TapMenuRow(3);
                Assert.Contains("[browser] " + StoreListing, phone.Screen);
                TapMenuRow(4);
                Assert.IsType<SendFeedbackPopUp>(TopPopup);
                Assert.False(main.IsPresented);
                // Rows 5 to 8 each open one outside link, and all are checked after the four taps
                // because phone.Screen collects every browser call.
                foreach (var id in new[] { 5, 6, 7, 8 })
                    TapMenuRow(id);
                Assert.Contains("[browser] https://play.google.com/store/apps/developer?id=Sample+Apps+Studio", phone.Screen);
                Assert.Contains("[browser] https://www.starchart.example/", phone.Screen);
                Assert.Contains("[browser] https://www.youtube.com/user/starchartweb", phone.Screen);
                Assert.Contains("[browser] https://www.facebook.com/starchart/", phone.Screen);
                // Row 9 shares a message that ends with the store link, and it closes the drawer
                // too.
                TapMenuRow(9);
                Assert.Contains("for Android phones! Click on the link below to try it out", phone.Screen);
                Assert.Contains(" https://play.google.com/store/apps/details?id=com.pritevel.app", phone.Screen);
                Assert.False(main.IsPresented);
            }
        }

        [Fact]
        public void FeedbackNeedsTextAndANetwork()
        {
            using (Launch())
            {
                TapMenuRow(4);
                var feedback = TopPopup;
                // Empty feedback is refused first and the offline check comes next; each refusal
                // shows an alert on top of the feedback popup, which stays open.
                Click(feedback, "btnSubmit");
                Assert.Equal("Please enter the feedback first", TopPopup.FindByName<Label>("lblSubheading").Text);
                Click(TopPopup, "btnOk");

                feedback.FindByName<Editor>("txtFeedback").Text = "More mantras, please";
                Connectivity.IsOffline = true;
                Click(feedback, "btnSubmit");
                Assert.Equal("There is no network connection.", TopPopup.FindByName<Label>("lblSubheading").Text);
            }
        }

        [Fact]
        public void FeedbackIsPostedOrTheServersErrorIsShown()
        {
            // The servers object listens at a free local address and records the messages posted
            // to it; Launch is given that address as the feedback server.
            using (var servers = new StandInServers(FreeAddress(), new Dictionary<string, string>()))
            using (Launch(servers: servers.Address))
            {
                TapMenuRow(4);
                TopPopup.FindByName<Editor>("txtFeedback").Text = "More mantras, please";
                Click(TopPopup, "btnSubmit");

                // The post completes asynchronously, so the test waits for the alert. A stack
                // count of 2 means the feedback popup stays beneath the alert.
                Assert.True(WaitFor(() => TopPopup is AlertPopUp));
                Assert.Equal("Success", TopPopup.FindByName<Label>("lblHeading").Text);
                Assert.Equal(new[] { "More mantras, please" }, servers.Messages);
                Assert.Equal(2, PopupNavigation.Instance.PopupStack.Count);

                // An answer that is not the API's JSON is an error, not a crash.
                Click(TopPopup, "btnOk");
                var feedback = TopPopup;
                Globals.FeedbackServer = servers.Address + "/elsewhere";
                Click(feedback, "btnSubmit");
                Assert.True(WaitFor(() => TopPopup is AlertPopUp));
                Assert.Equal("Something went wrong, please try again after sometime", TopPopup.FindByName<Label>("lblSubheading").Text);
                Assert.Equal(2, PopupNavigation.Instance.PopupStack.Count);

                // A server that is slow to answer leaves the screen free, with the loading screen up.
                var slow = new TcpListener(IPAddress.Loopback, 0);
                // Port 0 lets the system choose a free port. Nothing ever answers on this
                // listener, so LoadScreen stays on top until Stop drops the connection and the
                // failure alert follows.
                slow.Start();
                Globals.FeedbackServer = "http://localhost:" + ((IPEndPoint)slow.LocalEndpoint).Port;
                Click(TopPopup, "btnOk");
                Click(feedback, "btnSubmit");
                Assert.IsType<LoadScreen>(TopPopup);
                slow.Stop();
                Assert.True(WaitFor(() => TopPopup is AlertPopUp));

                // With the servers disposed nothing listens at the address, and the alert shows
                // the Error heading with a message that is not empty.
                servers.Dispose();
                Globals.FeedbackServer = servers.Address;
                Click(TopPopup, "btnOk");
                feedback.FindByName<Editor>("txtFeedback").Text = "Again";
                Click(feedback, "btnSubmit");
                Assert.True(WaitFor(() => TopPopup is AlertPopUp));
                Assert.Equal("Error", TopPopup.FindByName<Label>("lblHeading").Text);
                Assert.NotEmpty(TopPopup.FindByName<Label>("lblSubheading").Text);
            }
        }

        [Fact]
        public void AfterSixLaunchesBackOnHomeAsksWhetherTheUserLikesTheApp()
        {
            // There are six launches in all, one fresh and five that reuse its data, and only on
            // the sixth does back on home show the like prompt instead of closing.
            Launch().Dispose();
            for (var i = 0; i < 4; i++)
                Launch(fresh: false).Dispose();
            using (var phone = Launch(fresh: false))
            {
                phone.Activity.OnBackPressed();
                Assert.IsType<LikeAppPopUp>(TopPopup);
                // No leads to the feedback popup and resets likeCount to 0. The count is set back
                // to 6 before each later back press so that the prompt shows again.
                Click(TopPopup, "btnNo");
                Assert.IsType<SendFeedbackPopUp>(TopPopup);
                Assert.Equal(0, Db<int>("SELECT likeCount FROM applike"));
                Click(TopPopup, "btnClose");

                Db<int>("UPDATE applike SET likeCount = 6");
                phone.Activity.OnBackPressed();
                // Can't decide just closes the prompt and resets the count.
                Click(TopPopup, "btnCantDecide");
                Assert.Null(TopPopup);
                Assert.Equal(0, Db<int>("SELECT likeCount FROM applike"));

                Db<int>("UPDATE applike SET likeCount = 6");
                phone.Activity.OnBackPressed();
                // Yes leads to the rate popup, whose store button opens the listing and sets
                // isNeverShow. After that, back on home closes the app even though likeCount is 6.
                Click(TopPopup, "btnYes");
                Assert.IsType<RateAppPopUp>(TopPopup);
                Click(TopPopup, "btnStore");
                Assert.Contains("[browser] " + StoreListing, phone.Screen);
                Assert.Equal(1, Db<int>("SELECT isNeverShow FROM applike"));

                Db<int>("UPDATE applike SET likeCount = 6");
                phone.Activity.OnBackPressed();
                Assert.Null(TopPopup);
                Assert.True(phone.Activity.IsFinishing);
            }
        }
    }
}
