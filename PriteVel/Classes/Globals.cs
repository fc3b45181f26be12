/*
 * Holds shared static app state and startup helpers. Its fields hold the media player, the mantra
 * lists, the last-played records, the repeat counters and the database location, and code across
 * the app reads and writes them. ManageMediaItem uses the previous queue item's DiscNumber as a
 * repeat counter, checked against PlayTime. GetAndroidStoreAppVersion reads the store listing page
 * and pushes an update popup when the version shown there differs from the installed one.
 * UpgradeDB reads the stored schema version through the ISQLite service and runs DBUpgrader when
 * it is 0, which creates and seeds the like and update tables.
 */
using PriteVel.Interfaces;
using MediaManager;
using MediaManager.Library;
using MediaManager.Playback;
using Rg.Plugins.Popup.Services;
using SQLite;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using KalsarpaYoga.UI.PopUps;
using Xamarin.Essentials;
using System.Linq;
using Connectivity = Xamarin.Essentials.Connectivity;
using Xamarin;
using PriteVel.Classes;

namespace PriteVel.Classes
{
    /// <summary>
    /// Values start at 1 and line up with the indices GetCategory maps, but GetCategory returns the
    /// member names, not these numbers.
    /// </summary>
    public enum Category
    {
        MantraForRashi = 1,
        MantraForPlanet = 2,
        MantraForGemstone = 3,
        MantraForRemedies = 4,
        GyatriMantraForPlanets = 5,
        GyatriMantraForGods = 6
    }

    public static class Globals
    {
        public const int DATABASE_VERSION = 1;
        public static int MantraDbVersion = 2;
        public static IMediaManager MediaManager;
        public static List<MantraModel> Mantras;
        public static LastPlayedModel LastPlayedModel;
        public static LastPlayedModel BeforePlayPrevious;
        public static LastPlayedModel currentlyplaying;

        public static LastPlayedModelAlter LastPlayedModelAlter;
        /// <summary>
        /// ManageMediaItem sets this to false while it replays the previous item for another
        /// repetition, and back to true once the repeat count resets.
        /// </summary>
        public static bool ISUpdateUI = true;
        /// <summary>
        /// Wanted number of plays per item; ManageMediaItem repeats anything only when this is
        /// above 1.
        /// </summary>
        public static int PlayTime;
        /// <summary>
        /// Copy of the previous item's DiscNumber, taken before ManageMediaItem increments it.
        /// </summary>
        public static int PlayTimeCount;
        /// <summary>
        /// Starts as an empty collection, so callers can add items without a null check;
        /// FavMp3UrlList below does the same.
        /// </summary>
        public static ObservableCollection<IMediaItem> Mp3UrlList = new ObservableCollection<IMediaItem>();

        public static ObservableCollection<IMediaItem> FavMp3UrlList = new ObservableCollection<IMediaItem>();
        public static int favCount = 0;
        public static int CurrentPlayingIndex;
        public static string TotalDurarion;
        public static string DbName = "PriteVelUpdated";

        public static string PersonalPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// Static initializers run in text order, so PersonalPath and DbName must stay above this
        /// line or Path.Combine would receive null.
        /// </summary>
        public static string DbAndroidPath =
            Path.Combine(PersonalPath, DbName);

        public static int runTime = 1;

        /// <summary>
        /// The servers that the app fetches from: the store, whose listing page the daily version
        /// check reads, and the feedback API. A host points them at another machine.
        /// </summary>
        public static string StoreServer = "https://play.google.com";
        public static string FeedbackServer = "https://valtevia.example";

        /// <summary>
        /// The previous queue item's DiscNumber serves as a play counter, checked against PlayTime.
        /// With PlayTime 3 and DiscNumber 1, it becomes 2 and the item replays, then becomes 3 and
        /// replays again. The next time 3 is not below 3, so it resets to 1, giving three plays in
        /// all. The method is async void and swallows every exception, so callers never see a
        /// failure.
        /// </summary>
        public static async void ManageMediaItem()
        {
            try
            {
                if (Globals.PlayTime > 1)
                {
                    if (Globals.MediaManager.Queue.HasPrevious)
                    {
                        Globals.PlayTimeCount = Globals.MediaManager.Queue.Previous.DiscNumber;
                        // The title check ensures only the item recorded as last played is
                        // repeated; any other previous item takes the reset branch.
                        if (Globals.MediaManager.Queue.Previous.DiscNumber < Globals.PlayTime && Globals.LastPlayedModel.Title == Globals.MediaManager.Queue.Previous.Title)
                        {
                            Globals.MediaManager.Queue.Previous.DiscNumber = Globals.MediaManager.Queue.Previous.DiscNumber + 1;
                            await Globals.MediaManager.PlayPrevious();
                            Globals.ISUpdateUI = false;
                        }
                        else
                        {
                            // Resetting to 1 lets the next repeat cycle start counting again from
                            // the first play.
                            Globals.MediaManager.Queue.Previous.DiscNumber = 1;
                            Globals.ISUpdateUI = true;
                        }
                    }
                }
            }
            catch
            {

            }


        }
        /// <summary>
        /// Indices 1 to 5 map to their own member names, so 2 gives "MantraForPlanet". Every other
        /// value, including 0, negatives and 7, falls through to "GyatriMantraForGods".
        /// </summary>
        public static string GetCategory(int index)
        {
            if (index == 1)
            {
                return Category.MantraForRashi.ToString();
            }
            else if (index == 2)
            {
                return Category.MantraForPlanet.ToString();
            }
            else if (index == 3)
            {
                return Category.MantraForGemstone.ToString();
            }
            else if (index == 4)
            {
                return Category.MantraForRemedies.ToString();
            }
            else if (index == 5)
            {
                return Category.GyatriMantraForPlanets.ToString();
            }
            else
            {
                return Category.GyatriMantraForGods.ToString();
            }

        }

        /// <summary>
        /// async void: callers cannot await it or see its exceptions, so every failure, an
        /// unreachable store included, is caught below and the check fails quietly.
        /// </summary>
        public static async void GetAndroidStoreAppVersion()
        {
            var appVersion = AppInfo.VersionString;
            var current = Connectivity.NetworkAccess;
            var profiles = Connectivity.ConnectionProfiles;
            // Continues when the device reports internet access, or when a WiFi profile exists
            // even if access is not confirmed; otherwise it returns without sending any request.
            if (current == NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
            {
                var appId = AppInfo.PackageName;
                var storeUri = new Uri(StoreServer + "/store/apps/details?id=" + appId + "&hl=en");

                using (var client = new HttpClient())
                using (var request = new HttpRequestMessage(HttpMethod.Get, storeUri))
                {
                    request.Headers.TryAddWithoutValidation("Accept", "text/html");
                    request.Headers.TryAddWithoutValidation("User-Agent", "Mozilla/5.0 (Windows NT 6.2; WOW64; rv:19.0) Gecko/20100101 Firefox/19.0");
                    request.Headers.TryAddWithoutValidation("Accept-Charset", "ISO-8859-1");

                    try
                    {
                        using (var response = await client.SendAsync(request).ConfigureAwait(false))
                        {
                            // A non-success status throws here, the catch below swallows it, and
                            // no popup is shown.
                            response.EnsureSuccessStatusCode();

                            var html = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

                            // Android Play store update available version extraction regex
                            var androidRegex = new Regex(@"(?<=""htlgb"">)(\d{1,3}\.\d{1,3}\.{0,1}\d{0,3})(?=<\/span>)", RegexOptions.Compiled);

                            var matches = androidRegex.Matches(html);
                            // Only the first match counts; "Unknown" marks no match and suppresses
                            // the popup.
                            var firstMatch = matches.Count >0 ? matches[0].Value:"Unknown";

                            // This is an exact string comparison, not a numeric ordering: store
                            // "1.2.4" against installed "1.2.3" shows the popup, and so does "1.2"
                            // against "1.2.0".
                            if ((firstMatch != "Unknown") && (firstMatch != appVersion))
                            {

                                await PopupNavigation.Instance.PushAsync(new UpdateAppPopUp(),true);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 when no version row exists and when a SQLiteException is caught. Any other
        /// exception type propagates to the caller.
        /// </summary>
        public static double GetDatabaseVersion()
        {
            double databaseVersion = 0;
            try
            {
                VersionInfo version = DependencyService.Get<ISQLite>().GetVersionInfo();
                if (version != null)
                {
                    databaseVersion = version.Version;
                }

            }
            catch (SQLiteException ex)
            {
                // Only this one HResult leads to creating the version table; the version still
                // comes back as 0, so UpgradeDB then runs the upgrade.
                if (ex.HResult == -2146233088)
                {
                    DependencyService.Get<ISQLite>().CreateVersionTable();
                }

            }

            return databaseVersion;
        }

        /// <summary>
        /// Only version 0 is handled. Upg0To1 writes version 1, so later calls find 1 and do
        /// nothing; any other value is also a no-op.
        /// </summary>
        public static void UpgradeDB()
        {
            var version = GetDatabaseVersion();
            if (version == 0)
            {
                Globals.DBUpgrader.Upg0To1();
            }

        }

        /// <summary>
        /// Each step sits in its own try, so a failure in one step never stops the steps after it,
        /// and no failure reaches the caller.
        /// </summary>
        public static class DBUpgrader
        {
            public static void Upg0To1()
            {
                // Insert Version info
                try
                {
                    // The version row is inserted first, into the table GetDatabaseVersion may
                    // just have created.
                    var versionInfo = new VersionInfo();
                    versionInfo.Version = 1;
                    DependencyService.Get<ISQLite>().InsertVersionInfo(versionInfo);
                }
                catch
                {
                }

                //Add AppLike 
                try
                {
                    DependencyService.Get<ISQLite>().CreateAppLikeTable();
                }
                catch
                {
                }

                //Insert AppLike
                try
                {
                    // The seed row starts with a count of 0 and the never-show flag off.
                    var applike = new Applike();
                    applike.LikeCount = 0;
                    applike.IsNeverShow = false;
                    DependencyService.Get<ISQLite>().InsertAppLike(applike);
                }
                catch
                {
                }

                //Add AppUpdate 
                try
                {
                    DependencyService.Get<ISQLite>().CreateAppUpdateTable();
                }
                catch
                {
                }
                //Insert AppUpdate
                try
                {
                    var appUpdate = new AppUpdate();
                    // Stored as text in day/month/year order, so the fifth of March becomes
                    // "05/03" followed by the four-digit year.
                    appUpdate.ShowDate =System.DateTime.Now.ToString("dd/MM/yyyy");              
                    DependencyService.Get<ISQLite>().InsertAppUpdate(appUpdate);
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// Single stored row whose Version value decides whether UpgradeDB runs the upgrader.
    /// </summary>
    public class VersionInfo
    {
        public int Version { get; set; }
    }

    public class Applike
    {
        public int LikeCount { get; set; }
        public bool IsNeverShow { get; set; }
    }

    public class AppUpdate
    {
        public string ShowDate { get; set; }
    }

    public class CategoryModel
    {
        public string CategoryImage { get; set; }
        public string Category { get; set; }
        public string CategoryWithSpace { get; set; }
    }

    public class MantraModel
    {
        public int Id { get; set; }
        public string Dosh { get; set; }
        public string BottomMenuImage { get; set; }
        public string Mantra { get; set; }
        public string Remark { get; set; }
        public int Count { get; set; }
        public string Thumbnail { get; set; }
        public string Category { get; set; }
        public string CategoryThumbnail { get; set; }
        public string Audiourl { get; set; }
        public bool LastPlayed { get; set; }
        public string TotalPlayedDuration { get; set; }
        public bool IsToggled { get; set; }
        public bool IsShuffled { get; set; }
        public int TrackNo { get; set; }
        public bool IsFavourite { get; set; }
        public string FavouriteImage { get; set; }
        public string Track { get; set; }
        public string FavTrackNo { get; set; }

    }

    public class LastPlayedModel
    {
        public int AudioId { get; set; }
        public string Category { get; set; }
        public string Title { get; set; }
        public string DisplayTitle { get; set; }
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Same members as LastPlayedModel, but a separate type, so the two are not interchangeable.
    /// </summary>
    public class LastPlayedModelAlter
    {
        public int AudioId { get; set; }
        public string Category { get; set; }
        public string Title { get; set; }
        public string DisplayTitle { get; set; }
        public bool IsFavourite { get; set; }
    }

    /// <summary>
    /// Read and written through ISQLite's GetRepeatAudioNo and UpdateRepeatNo.
    /// </summary>
    public class RepeatAudioModel
    {
        public int RepeatNo { get; set; }
    }
}
