/*
 * Launches the app in this process through the same AndroidDevice.Launch as the start command.
 * Console output goes into a StringWriter, so toasts, popups, links and shares all become Screen.
 * The helpers reach Home's private fields by name through reflection, and they press taps, clicks
 * and menu items the way a user would. Db reads the app's SQLite file directly. Dispose resets the
 * process-wide statics that the app, the popup stack and the player keep, and the assembly
 * attribute runs tests one at a time because they all share these statics and the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using MediaManager;
using PriteVel.Classes;
using PriteVel.Droid;
using PriteVel.UI.Views;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriteVel.Tests
{
    /// <summary>
    /// The app launched in this process as the start command launches it, with what the device
    /// shows captured, and driven as a user drives it.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// The process id in the name keeps test runs in separate processes from sharing one
        /// folder.
        /// </summary>
        static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "pritevel-tests-" + Environment.ProcessId);
        readonly StringWriter _screen = new StringWriter();

        public MainActivity Activity { get; private set; }

        /// <summary>Launches the app; fresh means on a new device, else where the last launch left it.</summary>
        public static Phone Launch(bool fresh = true, string servers = "http://localhost:9")
        {
            // Deleting the whole folder makes the app set its database up again, as on a new
            // device.
            if (fresh && Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            var phone = new Phone();
            // Redirected before the launch so that the welcome toast is captured too.
            Console.SetOut(phone._screen);
            phone.Activity = AndroidDevice.Launch(DataFolder, servers);
            return phone;
        }

        public string Screen => _screen.ToString();

        /// <summary>
        /// Throws InvalidCastException while MainPage is not a MasterDetailPage, as on the offline
        /// NavigationPage.
        /// </summary>
        public Home Home => (Home)((NavigationPage)((MasterDetailPage)Application.Current.MainPage).Detail).RootPage;

        public static PopupPage TopPopup => PopupNavigation.Instance.PopupStack.LastOrDefault();

        public static IMediaManager Player => CrossMediaManager.Current;

        /// <summary>
        /// GetField gives null for an unknown name, so a misspelt field fails with
        /// NullReferenceException.
        /// </summary>
        public T Get<T>(string name) => (T)typeof(Home).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Home);

        public static void Tap(View view)
        {
            // ToList copies the recognizers first, so a handler that changes them does not break
            // the loop.
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tap.SendTapped(view);
        }

        public void Tap(string name) => Tap(Get<View>(name));

        /// <summary>
        /// Single throws unless exactly one toolbar item has this text.
        /// </summary>
        public void Menu(string text) => ((IMenuItemController)Home.ToolbarItems.Single(i => i.Text == text)).Activate();

        /// <summary>A row of the list, made from its own item template for the item.</summary>
        public static View Row(ListView list, object item)
        {
            // A new cell from the template, not the one the ListView shows; its handlers still act
            // on the bound item.
            var cell = (ViewCell)list.ItemTemplate.CreateContent();
            cell.BindingContext = item;
            return cell.View;
        }

        /// <summary>
        /// dynamic lets callers' lambdas read properties such as Category or Dosh without naming
        /// the item type. First throws when nothing matches.
        /// </summary>
        public View Row(string list, Func<dynamic, bool> which) => Row(Get<ListView>(list), Items(list).First(which));

        public IEnumerable<dynamic> Items(string list) => Get<ListView>(list).ItemsSource.Cast<dynamic>();

        /// <summary>
        /// The star is taken to be the only image in the row with a gesture recognizer.
        /// </summary>
        public static Image Star(View row) => row.Descendants().OfType<Image>().Single(i => i.GestureRecognizers.Count > 0);

        public void OpenCategory(string category) => Tap(Row("CategoryFlowList", c => c.Category == category));

        public void TapMantra(string dosh) => Tap(Row("categoryAudioListView", m => m.Dosh == dosh));

        public void StarMantra(string dosh) => Tap(Star(Row("categoryAudioListView", m => m.Dosh == dosh)));

        public void Click(string button) => Get<ImageButton>(button).SendClicked();

        public static string[] Queue => Player.Queue.MediaItems.Select(i => i.Title).ToArray();

        public static T Db<T>(string sql, params object[] args)
        {
            // A new connection for each call, closed afterwards; ExecuteScalar returns the first
            // column of the first row.
            using (var db = new SQLiteConnection(Globals.DbAndroidPath))
                return db.ExecuteScalar<T>(sql, args);
        }

        public static void Click(Page page, string button) => page.FindByName<Button>(button).SendClicked();

        /// <summary>An address on this machine where nothing listens yet.</summary>
        public static string FreeAddress()
        {
            // Port 0 makes the OS choose a free port, which is freed again so StandInServers can
            // bind it.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://localhost:" + port;
        }

        public static bool WaitFor(Func<bool> condition)
        {
            // At most 100 checks 100 ms apart, about ten seconds, then one last check gives the
            // result.
            for (var i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        /// <summary>Leaves the process as a new one would start.</summary>
        public void Dispose()
        {
            // Sends later output to the real console rather than into this phone's Screen.
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
            Connectivity.IsOffline = false;
            // Each PopAsync removes the top popup, so the loop runs until the stack is empty.
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
            Globals.Mp3UrlList.Clear();
            Globals.FavMp3UrlList.Clear();
            Globals.ISUpdateUI = true;
            // A new player drops this launch's queue, state and any handlers attached to the old
            // one.
            CrossMediaManager.Current = new MediaManagerImplementation();
        }
    }
}
