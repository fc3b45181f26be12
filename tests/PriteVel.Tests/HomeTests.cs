/*
 * Drives the home screen through a launched phone session, covering category lists, favourites,
 * the playback queue, the repeat setting, resuming after a relaunch and back navigation. Each test
 * opens a session with Launch and acts through the phone's tap, click and star helpers. It then
 * checks the visible views, the database through Db, Globals.FavMp3UrlList and the shared Player.
 * A session ends with its using block. Tests that pass fresh: false to Launch expect what the
 * earlier session saved to still be there, and that is how relaunch behaviour is tested.
 */
using System.Linq;
using PriteVel.Classes;
using PriteVel.UI.PopUps;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static PriteVel.Tests.Phone;

namespace PriteVel.Tests
{
    public class HomeTests
    {
        /// <summary>
        /// Category title exactly as given to OpenCategory and as expected back from
        /// lastPlayedAudio.category; its mantras are Surya, Chandra and Mangal, in list order.
        /// </summary>
        const string Planet = "Mantra  for Planet";

        [Fact]
        public void TappingACategoryTileListsItsMantras()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);

                // The list shows the category's mantras in stored order, and opening a category
                // swaps StackHome for StackCategoryAudio.
                Assert.Equal(new[] { "Surya", "Chandra", "Mangal" }, phone.Items("categoryAudioListView").Select(m => (string)m.Dosh));
                Assert.True(phone.Get<StackLayout>("StackCategoryAudio").IsVisible);
                Assert.False(phone.Get<StackLayout>("StackHome").IsVisible);
            }
        }

        [Fact]
        public void FavouritesTabNumbersTheFavouritesOrAsksForSome()
        {
            using (var phone = Launch())
            {
                // With no favourites, the favourites tab shows a prompt in lblFavText and hides
                // the play-all button.
                phone.Tap("btnFavAudio");
                Assert.True(phone.Get<Label>("lblFavText").IsVisible);
                Assert.Equal("Please add some favourites", phone.Get<Label>("lblFavText").Text);
                Assert.False(phone.Get<ImageButton>("btnPlayAllFav").IsVisible);

                phone.Tap("btnCategory");
                phone.OpenCategory(Planet);
                phone.StarMantra("Chandra");
                phone.StarMantra("Mangal");
                phone.Tap("btnFavAudio");

                // Favourites are numbered from 1 in the order they were starred, and FavTrackNo
                // already carries the dot, so FavTrackNo, a space and the name give "1. Chandra".
                Assert.Equal(new[] { "1. Chandra", "2. Mangal" }, phone.Items("categoryFavAudioListView").Select(m => m.FavTrackNo + " " + m.Dosh));
                Assert.False(phone.Get<Label>("lblFavText").IsVisible);
                Assert.True(phone.Get<ImageButton>("btnPlayAllFav").IsVisible);
            }
        }

        [Fact]
        public void StarringAMantraInAListSavesItAndRefreshesTheLists()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);
                phone.StarMantra("Chandra");

                Assert.Contains("[toast] Added to favourites", phone.Screen);
                // Chandra is row id 5 in mantraenteries and Mangal is row 6. Starring writes
                // isFavourite = 1 to the row, switches the row icon to StarH.png and appends the
                // mantra to Globals.FavMp3UrlList.
                Assert.Equal(1, Db<int>("SELECT isFavourite FROM mantraenteries WHERE id = 5"));
                Assert.Equal("StarH.png", phone.Items("categoryAudioListView").Single(m => m.Dosh == "Chandra").FavouriteImage);
                Assert.Equal(new[] { "Chandra" }, Globals.FavMp3UrlList.Select(i => i.Title));

                // Starring again toggles the mantra back: the stored flag is cleared and the
                // in-memory favourites list is emptied, so the two stay in step.
                phone.StarMantra("Chandra");

                Assert.Contains("[toast] Removed from favourites", phone.Screen);
                Assert.Equal(0, Db<int>("SELECT isFavourite FROM mantraenteries WHERE id = 5"));
                Assert.Empty(Globals.FavMp3UrlList);
            }
        }

        [Fact]
        public void StarringThePlayingMantraInTheFullPlayerSavesIt()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);
                phone.TapMantra("Mangal");
                // Tapping StackMenu opens the full player, whose favImage stars the mantra now
                // playing rather than a list row.
                phone.Tap("StackMenu");
                phone.Tap("favImage");

                Assert.Contains("[toast] Added to favourites", phone.Screen);
                Assert.Equal(1, Db<int>("SELECT isFavourite FROM mantraenteries WHERE id = 6"));
                Assert.Equal("StarH.png", ((FileImageSource)phone.Get<Image>("favImage").Source).File);
                Assert.Equal(new[] { "Mangal" }, Globals.FavMp3UrlList.Select(i => i.Title));
            }
        }

        [Fact]
        public void TappingAMantraPlaysItsCategoryFromItAndSavesItAsLastPlayed()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);
                phone.TapMantra("Chandra");

                Assert.True(phone.Get<StackLayout>("StackMenu").IsVisible);
                Assert.Equal("Chandra", phone.Get<Label>("lblDosh").Text);
                // The queue starts at the tapped mantra and wraps round the category, so tapping
                // Chandra in Surya, Chandra, Mangal gives Chandra, Mangal, Surya. The tapped
                // mantra's id and its category are saved in lastPlayedAudio.
                Assert.Equal(new[] { "Chandra", "Mangal", "Surya" }, Queue);
                Assert.True(Player.IsPlaying());
                Assert.Equal(5, Db<int>("SELECT audioId FROM lastPlayedAudio"));
                Assert.Equal(Planet, Db<string>("SELECT category FROM lastPlayedAudio"));
            }
        }

        [Fact]
        public void TappingAFavouriteAddedWhileTheFavouritesPlayPlaysTheFavouritesFromIt()
        {
            using (var phone = Launch())
            {
                // Mangal is starred and the favourites start playing, then Chandra is starred
                // while that one-item queue plays. Tapping Chandra must rebuild the queue from the
                // current favourites rather than reuse the queue already playing.
                phone.OpenCategory(Planet);
                phone.StarMantra("Mangal");
                phone.Tap("btnFavAudio");
                phone.Click("btnPlayAllFav");
                phone.Tap("btnCategory");
                phone.OpenCategory(Planet);
                phone.StarMantra("Chandra");
                phone.Tap("btnFavAudio");
                Tap(phone.Row("categoryFavAudioListView", m => m.Dosh == "Chandra"));

                // Chandra was starred after Mangal but comes first because the queue starts at the
                // tapped row; the Album "Favourites" marks a favourites queue, as opposed to a
                // category one.
                Assert.Equal(new[] { "Chandra", "Mangal" }, Queue);
                Assert.Equal("Chandra", Player.Queue.Current.Title);
                Assert.Equal("Favourites", Player.Queue.Current.Album);
            }
        }

        [Fact]
        public void TappingAMantraOfflineShowsTheAlert()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);
                // Going offline only after the category is open means that only the tap meets the
                // offline check; the alert shows and nothing starts playing.
                Connectivity.IsOffline = true;
                phone.TapMantra("Chandra");

                Assert.Equal("There is no network connection.", TopPopup.FindByName<Label>("lblSubheading").Text);
                Assert.False(Player.IsPlaying());
            }
        }

        [Fact]
        public void PlayAllPlaysTheCategoryOrTheFavourites()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);
                phone.StarMantra("Mangal");
                phone.Click("btnPlayAll");
                // Play all on a category starts from its first mantra, whatever is starred. Play
                // all on the favourites tab queues only the starred Mangal and updates lblDosh in
                // the mini player.
                Assert.Equal(new[] { "Surya", "Chandra", "Mangal" }, Queue);
                Assert.True(Player.IsPlaying());

                phone.Tap("btnFavAudio");
                phone.Click("btnPlayAllFav");
                Assert.Equal(new[] { "Mangal" }, Queue);
                Assert.Equal("Favourites", Player.Queue.Current.Album);
                Assert.Equal("Mangal", phone.Get<Label>("lblDosh").Text);
            }
        }

        [Fact]
        public void PlayerControlsPauseResumeAndStepInBothPlayers()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);
                phone.Click("btnPlayAll");

                // btnPlay in the mini player toggles pause and resume on the same Player.
                phone.Tap("btnPlay");
                Assert.False(Player.IsPlaying());
                phone.Tap("btnPlay");
                Assert.True(Player.IsPlaying());

                phone.Tap("StackMenu");
                Assert.True(phone.Get<Grid>("GridAudio").IsVisible);
                // In the full player, next after Surya gives Chandra and previous steps back to
                // Surya; lblDoshAudio follows the queue.
                phone.Tap("btnNextAudio");
                Assert.Equal("Chandra", Player.Queue.Current.Title);
                Assert.Equal("Chandra", phone.Get<Label>("lblDoshAudio").Text);
                phone.Tap("btnPrevAudio");
                Assert.Equal("Surya", Player.Queue.Current.Title);
                phone.Tap("btnPlayAudio");
                Assert.False(Player.IsPlaying());

                // The full player's grid holds exactly one ImageButton, its close button; clicking
                // it hides GridAudio and shows GridHome again.
                phone.Get<Grid>("GridAudio").Descendants().OfType<ImageButton>().Single().SendClicked();
                Assert.False(phone.Get<Grid>("GridAudio").IsVisible);
                Assert.True(phone.Get<Grid>("GridHome").IsVisible);
            }
        }

        [Fact]
        public void NextAndPreviousFollowTheQueueRoundTheCategory()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);
                phone.TapMantra("Mangal");
                phone.Tap("btnNextAudio");
                // Tapping Mangal queues Mangal, Surya, Chandra, so next moves on to Surya and then
                // Chandra, and previous steps back to Surya.
                Assert.Equal("Surya", Player.Queue.Current.Title);
                phone.Tap("btnNextAudio");
                Assert.Equal("Chandra", Player.Queue.Current.Title);
                phone.Tap("btnPrevAudio");
                Assert.Equal("Surya", Player.Queue.Current.Title);
            }
        }

        [Fact]
        public void RepeatCountIsSavedAndEachTrackPlaysThatManyTimes()
        {
            using (var phone = Launch())
            {
                phone.Menu("Settings");
                var settings = TopPopup;
                // On Save, the slider value is stored as repeatNo in repeatAudio, a toast is shown
                // and the popup closes.
                settings.FindByName<Slider>("slider").Value = 2;
                Click(settings, "Save");

                Assert.Contains("[toast] Settings saved", phone.Screen);
                Assert.Equal(2, Db<int>("SELECT repeatNo FROM repeatAudio"));
                Assert.Null(TopPopup);

                phone.OpenCategory(Planet);
                phone.Click("btnPlayAll");
                var played = new[] { Player.Queue.Current.Title }.ToList();
                // With repeatNo 2, a track's first ending replays it and its second ending moves
                // on, so four endings give Surya, Surya, Chandra, Chandra, Mangal.
                for (var i = 0; i < 4; i++)
                {
                    Player.TrackEnded();
                    played.Add(Player.Queue.Current.Title);
                }
                Assert.Equal(new[] { "Surya", "Surya", "Chandra", "Chandra", "Mangal" }, played);
            }
        }

        [Fact]
        public void TheFullPlayersGearOpensTheRepeatSettings()
        {
            using (var phone = Launch())
            {
                phone.Tap("btnSettingsAudio");
                Assert.IsType<SettingsPopUp>(TopPopup);
                // A slider value of 1 is the repeat count a fresh launch shows when nothing has
                // been saved.
                Assert.Equal(1, TopPopup.FindByName<Slider>("slider").Value);
            }
        }

        [Fact]
        public void ALaunchAfterPlayingResumesTheLastQueue()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);
                phone.TapMantra("Chandra");
            }
            // The second launch reuses the lastPlayedAudio row written by the first. The mini
            // player shows Chandra but stays paused until btnPlay, which rebuilds the same wrapped
            // queue.
            using (var phone = Launch(fresh: false))
            {
                Assert.True(phone.Get<StackLayout>("StackMenu").IsVisible);
                Assert.Equal("Chandra", phone.Get<Label>("lblDosh").Text);
                Assert.False(Player.IsPlaying());

                phone.Tap("btnPlay");
                Assert.Equal(new[] { "Chandra", "Mangal", "Surya" }, Queue);
                Assert.Equal("Chandra", Player.Queue.Current.Title);
                Assert.True(Player.IsPlaying());
            }
        }

        [Fact]
        public void ALaunchAfterPlayingAFavouriteResumesTheFavourites()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);
                phone.StarMantra("Mangal");
                phone.Tap("btnFavAudio");
                phone.Click("btnPlayAllFav");
            }
            // Playing from the favourites tab stores isFavourite = 1 in lastPlayedAudio, which
            // makes the next launch resume the favourites queue rather than the category.
            Assert.Equal(1, Db<int>("SELECT isFavourite FROM lastPlayedAudio"));
            using (var phone = Launch(fresh: false))
            {
                phone.Tap("btnPlay");
                Assert.Equal("Favourites", Player.Queue.Current.Album);
            }
        }

        [Fact]
        public void BackGoesFromACategoryAndFromTheFullPlayerToHomeThenClosesTheApp()
        {
            using (var phone = Launch())
            {
                phone.OpenCategory(Planet);
                phone.TapMantra("Surya");
                phone.Tap("StackMenu");

                // Back closes one layer at a time: the full player goes back to the category list
                // and the category list to home. From home, back finishes the activity with a
                // farewell toast.
                phone.Activity.OnBackPressed();
                Assert.False(phone.Get<Grid>("GridAudio").IsVisible);
                Assert.True(phone.Get<StackLayout>("StackCategoryAudio").IsVisible);

                phone.Activity.OnBackPressed();
                Assert.True(phone.Get<StackLayout>("StackHome").IsVisible);
                Assert.False(phone.Get<StackLayout>("StackCategoryAudio").IsVisible);
                Assert.False(phone.Activity.IsFinishing);

                phone.Activity.OnBackPressed();
                Assert.True(phone.Activity.IsFinishing);
                Assert.Contains("[toast] Thank you for using PriteVel", phone.Screen);
            }
        }

        [Fact]
        public void ExitClosesTheApp()
        {
            using (var phone = Launch())
            {
                // Menu("Exit") finishes the activity directly, without stepping back through the
                // screens.
                phone.Menu("Exit");
                Assert.True(phone.Activity.IsFinishing);
            }
        }
    }
}
