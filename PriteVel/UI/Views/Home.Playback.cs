/*
 * Handles the playback side of the Home page. It toggles a mantra's favourite flag, starts "play
 * all" runs behind a loading popup, and moves between page sections on the back button. It also
 * reacts to player events and builds the category grid. Bind and Load work as a pair: a tapped
 * track that is already in the player queue is jumped to, and otherwise the queue is cleared and
 * rebuilt starting at that track. The shared state is Globals.Mantras, the Globals.MediaManager
 * queue and the page fields _id, _category, _isFavVisible and _isCatVisible. Bind expects _id and
 * _category to be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PriteVel.Classes;
using PriteVel.Interfaces;
using PriteVel.Views;
using PriteVel.Views.Popups;
using MediaManager;
using MediaManager.Media;
using MediaManager.Playback;
using MediaManager.Player;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PriteVel.UI.Views
{
    public partial class Home : ContentPage
    {
        /// <summary>
        /// The tapped image's ClassId carries the mantra id, so that id picks which record to flip.
        /// The empty catch swallows any exception, and any steps that already ran stay in place.
        /// </summary>
        private void favImage_Tapped(object sender, EventArgs e)
        {
            try
            {
                var image = (Image)sender;

                // Convert.ToInt32 throws on a non-numeric ClassId, and the catch below absorbs it
                // before anything changes.
                var data = DependencyService.Get<ISQLite>().Get(Convert.ToInt32(image.ClassId));
                if (data.IsFavourite)
                {
                    data.IsFavourite = false;
                    data.FavouriteImage = "Star.png";
                    DependencyService.Get<IAndroidMethods>().ShowToastRemoveFav();
                }
                else
                {
                    data.IsFavourite = true;
                    data.FavouriteImage = "StarH.png";
                    DependencyService.Get<IAndroidMethods>().ShowToastAddFav();
                }
                // The record is saved before any in-memory list is touched, so the database holds
                // the new flag even if a later step throws.
                DependencyService.Get<ISQLite>().Update(data);
                if (Globals.MediaManager.Queue.Current != null)
                {
                    // Queue items that share the current item's TrackNumber get
                    // IsMetadataExtracted set to the new favourite state, whether or not they are
                    // the toggled mantra.
                    var currentTrack = Globals.MediaManager.Queue.Current.TrackNumber;

                    Globals.MediaManager.Queue.MediaItems.Where(x => x.TrackNumber == currentTrack)
                        .ToList()
                        .ForEach(item => item.IsMetadataExtracted = data.IsFavourite);
                    // Removes the cached copy with the same Id and inserts the updated record at
                    // index Id - 1, so ids are expected to be 1-based list positions. For example,
                    // Id 3 goes to index 2. If nothing matched, Remove(null) removes nothing and
                    // Insert still adds an extra entry. Insert throws if Id - 1 is greater than
                    // the list count.
                    Globals.Mantras.Remove(Globals.Mantras.Where(x => x.Id == data.Id).FirstOrDefault());
                    Globals.Mantras.Insert(data.Id - 1, data);
                    if (_isFavVisible)
                    {
                        // Rebuilds the favourites list in Globals.Mantras order and numbers it
                        // "1.", "2.", and so on. FavTrackNo is written onto the shared model
                        // objects themselves.
                        List<MantraModel> favouriteMantras = new List<MantraModel>();
                        var j = 1;

                        Globals.Mantras.Where(x => x.IsFavourite).ToList()
                            .ForEach(item =>
                            {
                                item.FavTrackNo = j + ".";
                                favouriteMantras.Add(item);
                                j++;
                            });
                        if (favouriteMantras.Count > 0)
                        {
                            // At least one favourite: show the list and the play-all button and
                            // hide the empty-state label and image.
                            categoryFavAudioListView.ItemsSource = favouriteMantras;
                            lblFavText.IsVisible = false;
                            imgNoData.IsVisible = false;
                            btnPlayAllFav.IsVisible = true;
                        }
                        else
                        {
                            // No favourites left: the empty list is still assigned so the view
                            // clears, and the empty-state label and image appear.
                            lblFavText.IsVisible = true;
                            imgNoData.IsVisible = true;
                            btnPlayAllFav.IsVisible = false;
                            categoryFavAudioListView.ItemsSource = favouriteMantras;
                        }
                    }
                    else
                    {
                        // Outside the favourites view, the category list is refiltered by
                        // comparing _category case-insensitively.
                        categoryAudioListView.ItemsSource = Globals.Mantras.Where(x => x.Category.ToLower() == _category.ToLower());
                    }
                    // UpdateUI runs only in this branch, where a current queue item exists. The
                    // branch below skips it.
                    UpdateUI();
                    BindFav();
                }
                else
                {
                    // Same cache replacement and list refresh as above, without touching the
                    // queue, because nothing is currently queued.
                    Globals.Mantras.Remove(Globals.Mantras.Where(x => x.Id == data.Id).FirstOrDefault());
                    Globals.Mantras.Insert(data.Id - 1, data);
                    if (_isFavVisible)
                    {
                        List<MantraModel> favouriteMantras = new List<MantraModel>();
                        var j = 1;

                        Globals.Mantras.Where(x => x.IsFavourite).ToList()
                            .ForEach(item =>
                            {
                                item.FavTrackNo = j + ".";
                                favouriteMantras.Add(item);
                                j++;
                            });
                        if (favouriteMantras.Count > 0)
                        {
                            categoryFavAudioListView.ItemsSource = favouriteMantras;
                            lblFavText.IsVisible = false;
                            imgNoData.IsVisible = false;
                            btnPlayAllFav.IsVisible = true;
                        }
                        else
                        {
                            lblFavText.IsVisible = true;
                            imgNoData.IsVisible = true;
                            btnPlayAllFav.IsVisible = false;
                            categoryFavAudioListView.ItemsSource = favouriteMantras;
                        }
                    }
                    else
                    {
                        categoryAudioListView.ItemsSource = Globals.Mantras.Where(x => x.Category.ToLower() == _category.ToLower());
                    }
                    BindFav();
                }
            }
            catch
            {

            }
        }

        private async void btnPlayAll_Clicked(object sender, EventArgs e)
        {
            // Playback goes ahead if the device reports internet access or has a WiFi connection
            // profile. Otherwise only the alert popup is shown.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
            {
                // The loading popup is pushed before BindPlayAll and popped after it completes.
                // The false argument selects the full list rather than favourites.
                await PopupNavigation.Instance.PushAsync(new LoadScreen(), true);

                await BindPlayAll(false);

                await PopupNavigation.Instance.PopAsync(true);
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."), true);

            }
        }

        private async void btnPlayAllFav_Clicked(object sender, EventArgs e)
        {
            // Same flow as btnPlayAll_Clicked, but passing true so BindPlayAll works from the
            // favourites.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet || Connectivity.ConnectionProfiles.Contains(ConnectionProfile.WiFi))
            {
                await PopupNavigation.Instance.PushAsync(new LoadScreen(), true);

                await BindPlayAll(true);

                await PopupNavigation.Instance.PopAsync(true);
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."), true);
            }
        }

        /// <summary>
        /// Always returns true, so the platform's default back handling never runs and the app
        /// closes only through CloseAppWithToast.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Back from a category's track list returns to the home stack, marks it as shown so
            // the next back leaves the app, and re-enables the favourites button while disabling
            // the category button.
            if (!_isCatVisible && _isCatAudioVisible && !GridAudio.IsVisible)
            {
                StackCategoryAudio.IsVisible = false;
                StackHome.IsVisible = true;
                _isCatVisible = true;
                btnCategory.Source = "ChooseCatHover.png";
                btnCategory.IsEnabled = false;
                btnFavAudio.Source = "FavAudio.png";
                btnFavAudio.IsEnabled = true;
            }
            else if (GridAudio.IsVisible)
            {
                // Leaving the audio player grid returns to the home grid and restores the
                // navigation bar.
                GridAudio.IsVisible = false;
                GridHome.IsVisible = true;
                NavigationPage.SetHasNavigationBar(this, true);
            }
            else if (_isCatVisible || _isFavVisible)
            {
                // On the home or favourites level, a like prompt appears once LikeCount reaches 6,
                // unless it was suppressed. With a count of 5 the app closes, and with 6 it shows
                // LikeAppPopUp. The popup push is not awaited.
                var data = DependencyService.Get<ISQLite>().GetAppLike();
                if (!data.IsNeverShow && data.LikeCount >= 6)
                {
                    PopupNavigation.Instance.PushAsync(new KalsarpaYoga.UI.PopUps.LikeAppPopUp(), true);
                }
                else
                {
                    DependencyService.Get<IAndroidMethods>().CloseAppWithToast();
                }
            }
            return true;
        }

        private void InitControls()
        {
            // Each call adds another subscription, so calling InitControls twice would run every
            // handler twice per event.
            Globals.MediaManager.StateChanged += MediaManager_StateChanged;
            Globals.MediaManager.MediaItemChanged += MediaManager_MediaItemChanged;
            Globals.MediaManager.MediaItemFinished += MediaManager_MediaItemFinished;
        }

        /// <summary>
        /// When the queue has no next item, both play buttons reset to the Play icon.
        /// </summary>
        private void MediaManager_MediaItemFinished(object sender, MediaItemEventArgs e)
        {
            if (!Globals.MediaManager.Queue.HasNext)
            {
                btnPlay.Source = "Play.png";
                btnPlayAudio.Source = "Play.png";
            }
            // Checked second, so a player that is still playing overrides the reset above and
            // shows Pause.
            if (Globals.MediaManager.IsPlaying())
            {
                btnPlay.Source = "Pause.png";
                btnPlayAudio.Source = "Pause.png";
            }
        }

        private void MediaManager_MediaItemChanged(object sender, MediaItemEventArgs e)
        {
            // The last-played record is re-read on every change. While the player is buffering,
            // this read is the only step that runs.
            Globals.LastPlayedModel = DependencyService.Get<ISQLite>().GetLastPlayedAudio();
            if (!Globals.MediaManager.IsBuffering())
            {
                // Once out of buffering, the handler runs ManageMediaItem, then refreshes the UI
                // only if Globals.ISUpdateUI is set.
                Globals.ManageMediaItem();
                if (Globals.ISUpdateUI)
                {
                    UpdateUI();
                }
                if (Globals.MediaManager.Queue.Current != null)
                {
                    // Saves the new current item as last played and reads it back, so
                    // Globals.LastPlayedModel mirrors the stored row.
                    DependencyService.Get<ISQLite>().UpdateLastPlayed(Globals.MediaManager.Queue.Current);
                    Globals.LastPlayedModel = DependencyService.Get<ISQLite>().GetLastPlayedAudio();
                }
            }
        }

        private void MediaManager_StateChanged(object sender, StateChangedEventArgs e)
        {
            // Both buffering indicators, on the home view and the audio view, follow every state
            // change: visible only in Buffering and hidden in any other state.
            if (e.State == MediaPlayerState.Buffering)
            {
                Buffering.IsVisible = true;
                BufferingAudio.IsVisible = true;
            }
            else
            {
                Buffering.IsVisible = false;
                BufferingAudio.IsVisible = false;
            }
        }

        /// <summary>
        /// Builds six category tiles, numbered 1 to 6. The image name comes from
        /// Globals.GetCategory(i) plus ".png", and the caption comes from GetCategorySpace(i).
        /// </summary>
        private void BindCategory()
        {
            List<CategoryModel> audioCategoryModels = new List<CategoryModel>();

            for (int i = 1; i <= 6; i++)
            {
                CategoryModel audioCategoryModel = new CategoryModel
                {
                    CategoryImage = Globals.GetCategory(i) + ".png",
                    Category = GetCategorySpace(i),
                };
                audioCategoryModels.Add(audioCategoryModel);
            }

            CategoryFlowList.ItemsSource = audioCategoryModels;
        }

        /// <summary>
        /// Maps a caption back to its key. The literals, doubled spaces included, must match
        /// GetCategorySpace character for character, or the lookup falls through to the last case.
        /// Any unmatched text, including "Gyatri Mantra  for Gods", returns GyatriMantraForGods.
        /// </summary>
        private string GetCategoryWithoutSpace(string category)
        {
            if (category == "Mantra for Rashi")
            {
                return "MantraForRashi";
            }
            else if (category == "Mantra  for Planet")
            {
                return "MantraForPlanet";
            }
            else if (category == "Mantra for Gemstone")
            {
                return "MantraForGemstone";
            }
            else if (category == "Mantra for Remedies")
            {
                return "MantraForRemedies";
            }
            else if (category == "Gyatri Mantra  for Planets")
            {
                return "GyatriMantraForPlanets";
            }
            else
            {
                return "GyatriMantraForGods";
            }
        }

        /// <summary>
        /// Numbers 1 to 5 map to their own captions. Any other number, including 6, 0 or a
        /// negative, returns the last caption.
        /// </summary>
        private string GetCategorySpace(int categoryNum)
        {
            if (categoryNum == 1)
            {
                return "Mantra for Rashi";
            }
            else if (categoryNum == 2)
            {
                return "Mantra  for Planet";
            }
            else if (categoryNum == 3)
            {
                return "Mantra for Gemstone";
            }
            else if (categoryNum == 4)
            {
                return "Mantra for Remedies";
            }
            else if (categoryNum == 5)
            {
                return "Gyatri Mantra  for Planets";
            }
            else
            {
                return "Gyatri Mantra  for Gods";
            }
        }

        private async void LoadHome()
        {
            // Restores the last session when the stored record has a positive AudioId and a
            // non-empty Category. Globals.LastPlayedModel must be non-null here.
            if (Globals.LastPlayedModel.AudioId > 0 && !string.IsNullOrEmpty(Globals.LastPlayedModel.Category))
            {
                _id = Globals.LastPlayedModel.AudioId;
                _category = Globals.LastPlayedModel.Category;
                // Passing true makes Load return without queueing, so a restored session shows the
                // track without starting playback.
                await Bind(true);
                UpdateUI();
                // Both play buttons are tagged "PlayQueue" so their handlers can tell a restored
                // queue apart.
                btnPlay.ClassId = "PlayQueue";
                btnPlayAudio.ClassId = "PlayQueue";

                StackMenu.IsVisible = true;
            }

            else
            {
                await Bind();
            }
        }

        private async Task<bool> Load(bool isLoadFromDB)
        {
            // A restore from the database skips the queue build entirely and reports success.
            if (isLoadFromDB)
            {
                return true;
            }
            if (!string.IsNullOrEmpty(_category) && _id > 0)
            {
                // The icons are switched to Pause before playback starts, which is optimistic.
                btnPlay.Source = "Pause.png";
                btnPlayAudio.Source = "Pause.png";
                UpdateUI();
                List<MediaManager.Library.IMediaItem> mediaItems = null;
                int rIndex = 0;
                if (_category != "Favourites")
                {
                    // Candidates are the URL items whose Album equals the category, compared
                    // case-insensitively. rIndex is the tapped track's position in that filtered
                    // list.
                    mediaItems = Globals.Mp3UrlList.Where(x => x.Album.ToLower() == _category.ToLower()).ToList();
                    rIndex = mediaItems.IndexOf(Globals.Mp3UrlList.Where(x => x.Id == _id.ToString() && x.Album.ToLower() == _category.ToLower()).FirstOrDefault());
                }
                else
                {
                    // Favourites come from FavMp3UrlList, with Album compared against
                    // "Favourites".
                    mediaItems = Globals.FavMp3UrlList.Where(x => x.Album.ToLower() == _category.ToLower()).ToList();
                    rIndex = mediaItems.IndexOf(Globals.FavMp3UrlList.Where(x => x.Id == _id.ToString() && x.Album.ToLower() == _category.ToLower()).FirstOrDefault());
                }
                // Rotates the list to start at the tapped track. For example, [A,B,C,D] with
                // rIndex 2 becomes [C,D] and then has A and B appended, giving [C,D,A,B]. If the
                // track is not found, IndexOf gives -1, Skip(-1) keeps every item, and the loop
                // does not run, so play starts from the first item.
                var queueItems = mediaItems.Skip(rIndex).Select(x => x).ToList();
                var i = 0;
                while (rIndex > 0)
                {
                    queueItems.Insert(queueItems.Count, mediaItems.ElementAt(i));
                    rIndex--;
                    i++;
                }
                await Globals.MediaManager.Play(queueItems);
                // runTime is reset to 1 once it exceeds PlayTime.
                if (Globals.runTime > Globals.PlayTime)
                {
                    Globals.runTime = 1;
                }
                // The item that actually started is saved as last played and read back into
                // Globals.LastPlayedModel.
                if (Globals.MediaManager.Queue.Current != null)
                {
                    DependencyService.Get<ISQLite>().UpdateLastPlayed(Globals.MediaManager.Queue.Current);
                    Globals.LastPlayedModel = DependencyService.Get<ISQLite>().GetLastPlayedAudio();
                }
            }
            return true;
        }

        private async Task Bind(bool isLoadFromDB = false)
        {
            // With both URL lists empty, nothing can be matched against the queue, so loading is
            // handed to BindMediaItems.
            if (Globals.Mp3UrlList.Count == 0 && Globals.FavMp3UrlList.Count == 0)
            {
                await BindMediaItems(isLoadFromDB);
            }
            else
            {
                int selectedIndex = 0;
                // The current index is captured before searching, so it can be compared with where
                // the tapped track sits in the queue.
                var currentIndex = Globals.MediaManager.Queue.CurrentIndex;
                // Looks up the tapped track in the live queue by Id and Album. The result is -1
                // when that track is not queued.
                selectedIndex = Globals.MediaManager.Queue.MediaItems.IndexOf(Globals.MediaManager.Queue.MediaItems.Where(x => x.Id == _id.ToString() && x.Album.ToLower() == _category.ToLower()).FirstOrDefault());
                if (selectedIndex >= 0)
                {
                    // Tapping the track that is already playing only refreshes the UI and does not
                    // restart it.
                    if (currentIndex == selectedIndex)
                    {
                        UpdateUI();
                    }
                    else
                    {
                        // This track is queued, checked above, so First() finds it.
                        var rIndex = Globals.MediaManager.Queue.MediaItems.IndexOf(Globals.MediaManager.Queue.MediaItems.Where(x => x.Id == _id.ToString() && x.Album.ToLower() == _category.ToLower()).First());
                        // Setting CurrentIndex and then calling PlayQueueItem jumps to the track
                        // without rebuilding the queue.
                        Globals.MediaManager.Queue.CurrentIndex = rIndex;
                        await Globals.MediaManager.PlayQueueItem(Globals.MediaManager.Queue.CurrentIndex);
                    }
                }
                else
                {
                    // The queue holds no track of this category, or not this track (a favourite
                    // added since), so it is cleared and rebuilt from the category list by Load.
                    Globals.MediaManager.Queue.Clear();
                    // The menu is hidden while the queue is rebuilt, and PlayTimeCount restarts at
                    // zero for the new run.
                    StackMenu.IsVisible = false;
                    Globals.PlayTimeCount = 0;
                    // Load returns true on every path here, so the menu is shown again once the
                    // queue has been rebuilt.
                    if (await Load(isLoadFromDB))
                    {
                        StackMenu.IsVisible = true;
                    }
                }
            }
        }
    }
}
