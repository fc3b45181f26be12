/*
 * Code-behind for a Xamarin.Forms page where the user browses categories or favourites, picks an
 * audio item and controls its playback. Every handler shares one player and queue through
 * Globals.MediaManager, set in the constructor. Tapping an item checks the network, finds its
 * model in Globals.Mantras, clears the queue when the category changes, and covers Bind with a
 * loading popup. The play, previous and next handlers move through the queue, while three
 * visibility flags and the _category and _id fields carry the current mode and item between
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PriteVel.Classes;
using Xamarin.Essentials;
using PriteVel.UI.PopUps;
using MediaManager.Library;
using PriteVel.Interfaces;
using System.Runtime.CompilerServices;
using MediaManager;
using PriteVel.Views;
using PriteVel.Views.Popups;

namespace PriteVel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Home : ContentPage
    {
        /// <summary>
        /// These flags record which list is showing; SelectAudio_Tapped reads them to decide
        /// whether a match must also be a favourite, and btnCategory_Clicked resets them to
        /// category mode.
        /// </summary>
        private bool _isCatVisible = false;
        private bool _isCatAudioVisible = false;
        private bool _isFavVisible = false;
        /// <summary>
        /// _category is compared with queue album names ignoring case, and the exact value
        /// "Favourites" makes btnPlay_Clicked read the favourites list; _id holds the Id parsed
        /// from the last tapped item's ClassId.
        /// </summary>
        private string _category;
        private int _id;
        public Home()
        {
            InitializeComponent();
            BindCategory();
            // Storing the CrossMediaManager instance in Globals gives every handler here the same
            // player and queue.
            Globals.MediaManager = CrossMediaManager.Current;
            InitControls();

            // The last played model's IsFavourite flag picks the starting mode, favourites only or
            // both category flags.
            if (Globals.LastPlayedModel.IsFavourite)
            {
                _isCatVisible = false;
                _isCatAudioVisible = false;
                _isFavVisible = true;
            }
            else
            {
                _isCatVisible = true;
                _isCatAudioVisible = true;
                _isFavVisible = false;
            }

            // The category toggle starts selected and disabled and the favourites toggle enabled,
            // the same state btnCategory_Clicked sets.
            btnCategory.Source = "ChooseCatHover.png";
            btnCategory.IsEnabled = false;
            btnFavAudio.Source = "FavAudio.png";
            btnFavAudio.IsEnabled = true;

            // favCount is taken once here from FavMp3UrlList and is not refreshed by the handlers
            // in this class.
            Globals.favCount = Globals.FavMp3UrlList.Count();

            LoadHome();
        }

        private void Category_Clicked(object sender, EventArgs e)
        {
            // The tapped grid's ClassId carries the category id; false goes to BindCategoryList
            // here, whereas btnFavAudio_Clicked passes true.
            var clickedItem = (Grid)sender;
            var catId = clickedItem.ClassId;
            BindCategoryList(catId, false);
        }

        private async void SelectAudio_Tapped(object sender, EventArgs e)
        {
            var connected = Connectivity.NetworkAccess;
            var profiles = Connectivity.ConnectionProfiles;

            // Playback goes on when NetworkAccess is Internet or any connection profile is WiFi;
            // otherwise an alert popup is shown.
            if (connected == NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
            {
                var clickedItem = (Frame)sender;
                MantraModel selectedModel = null;
                StackMenu.IsVisible = true;

                // With either category flag set, the item is matched by Id and category name
                // ignoring case; in favourites mode it must also be IsFavourite, and a ClassId
                // that is not an integer makes int.Parse throw.
                if (_isCatVisible || _isCatAudioVisible)
                {
                    selectedModel = Globals.Mantras.Where(x => x.Id == int.Parse(clickedItem.ClassId) && x.Category.ToLower() == clickedItem.AutomationId.ToLower()).FirstOrDefault();
                    CategoryMenu.Source = selectedModel.Thumbnail + ".png";
                }
                else
                {
                    selectedModel = Globals.Mantras.Where(x => x.Id == int.Parse(clickedItem.ClassId) && x.Category.ToLower() == clickedItem.AutomationId.ToLower() && x.IsFavourite).FirstOrDefault();
                    CategoryMenu.Source = selectedModel.Thumbnail + ".png";
                }

                // The queue is cleared only when a category is set, an item is current and its
                // album differs from _category; for example album "Morning" with _category
                // "morning" keeps the queue.
                if (!string.IsNullOrEmpty(_category) && Globals.MediaManager.Queue.Current != null && Globals.MediaManager.Queue.Current.Album.ToLower() != _category.ToLower())
                {
                    Globals.MediaManager.Queue.Clear();
                }

                _id = int.Parse(clickedItem.ClassId);
                lblDosh.Text = selectedModel.Dosh;
                lblRemark.Text = selectedModel.Remark;

                // The LoadScreen popup is pushed before Bind and popped after it, so it stays up
                // for the whole await.
                await PopupNavigation.Instance.PushAsync(new LoadScreen(), true);

                await Bind(false);

                await PopupNavigation.Instance.PopAsync(true);
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."), true);
            }
        }

        private async void Settings_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new SettingsPopUp(), true);
        }

        private async void countchange_clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PushAsync(new SettingsPopUp(), true);
        }

        private async void btnPlay_Clicked(object sender, EventArgs e)
        {
            var connected = Connectivity.NetworkAccess;
            var profiles = Connectivity.ConnectionProfiles;

            if (connected == NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
            {
                // A tap while buffering is ignored so that a pending load is not interrupted.
                if (Globals.MediaManager.IsBuffering()) return;

                // The branches are tried in order: playing pauses, no next item replays from the
                // current track, both ClassIds set to "PlayQueue" builds a new queue, and anything
                // else resumes.
                if (Globals.MediaManager.IsPlaying())
                {
                    btnPlay.Source = "Play.png";
                    btnPlayAudio.Source = "Play.png";
                    await Globals.MediaManager.Pause();
                }
                else if (!Globals.MediaManager.Queue.HasNext)
                {
                    btnPlay.Source = "Pause.png";
                    btnPlayAudio.Source = "Pause.png";

                    // The first queue item with the current TrackNumber is found and its index
                    // made current before it is played.
                    var track = Globals.MediaManager.Queue.Current.TrackNumber;
                    var filteredItem = Globals.MediaManager.Queue.MediaItems.Where(x => x.TrackNumber == track).First();
                    var selectedIndex = Globals.MediaManager.Queue.MediaItems.IndexOf(filteredItem);
                    Globals.MediaManager.Queue.CurrentIndex = selectedIndex;
                    await Globals.MediaManager.PlayQueueItem(Globals.MediaManager.Queue.CurrentIndex);
                }
                else if (btnPlay.ClassId == "PlayQueue" && btnPlayAudio.ClassId == "PlayQueue")
                {
                    btnPlay.Source = "Pause.png";
                    btnPlayAudio.Source = "Pause.png";
                    // Clearing both ClassIds means later taps fall through to pause or resume
                    // instead of rebuilding the queue.
                    btnPlay.ClassId = null;
                    btnPlayAudio.ClassId = null;

                    List<IMediaItem> filteredItems = null;
                    int lastPlayedIndex = 0;

                    if (_category != "Favourites")
                    {
                        filteredItems = Globals.Mp3UrlList.Where(x => x.Album.ToLower() == _category.ToLower()).ToList();
                        lastPlayedIndex = filteredItems.IndexOf(Globals.Mp3UrlList.Where(x => x.Id == _id.ToString() && x.Album.ToLower() == _category.ToLower()).FirstOrDefault());
                    }
                    else
                    {
                        filteredItems = Globals.FavMp3UrlList.Where(x => x.Album.ToLower() == _category.ToLower()).ToList();
                        lastPlayedIndex = filteredItems.IndexOf(Globals.FavMp3UrlList.Where(x => x.Id == _id.ToString() && x.Album.ToLower() == _category.ToLower()).FirstOrDefault());
                    }

                    // The category list is rotated to start at the tapped item: for A,B,C,D with C
                    // at index 2, Skip gives C,D and the loop appends A then B, giving C,D,A,B. If
                    // the item is not found, IndexOf gives -1, Skip treats it as zero and the loop
                    // does not run.
                    var skippedItems = filteredItems.Skip(lastPlayedIndex).Select(x => x).ToList();

                    var i = 0;
                    while (lastPlayedIndex > 0)
                    {
                        skippedItems.Insert(skippedItems.Count, filteredItems.ElementAt(i));
                        lastPlayedIndex--;
                        i++;
                    }

                    await Globals.MediaManager.Play(skippedItems);
                }
                else
                {
                    btnPlay.Source = "Pause.png";
                    btnPlayAudio.Source = "Pause.png";
                    btnPlay.ClassId = null;
                    btnPlayAudio.ClassId = null;
                    await Globals.MediaManager.Play();
                }
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."), true);
            }
        }

        private async void btnPrev_Clicked(object sender, EventArgs e)
        {
            if (Globals.MediaManager.Queue.HasPrevious)
            {
                // Outside favourites, Year is used as the item's ordinal, so the previous item is
                // the one whose Year is one less; where the queue wraps round the category and no
                // item has that value, it is the item before in the queue.
                if (Globals.MediaManager.Queue.Current.Album.ToLower() != "favourites")
                {
                    var prevTrack = Globals.MediaManager.Queue.Current.Year - 1;

                    var filteredItem = Globals.MediaManager.Queue.MediaItems.Where(x => x.Year == prevTrack).FirstOrDefault() ?? Globals.MediaManager.Queue.Previous;
                    var selectedIndex = Globals.MediaManager.Queue.MediaItems.IndexOf(filteredItem);
                    Globals.MediaManager.Queue.CurrentIndex = selectedIndex;
                }
                else
                {
                    // In favourites the queue index simply steps back by one, without matching on
                    // Year.
                    var selectedIndex = Globals.MediaManager.Queue.CurrentIndex - 1;
                    Globals.MediaManager.Queue.CurrentIndex = selectedIndex;
                }

                // Here UpdateUI runs before PlayQueueItem, while btnNext_Clicked calls it after
                // playback starts.
                UpdateUI();
                await Globals.MediaManager.PlayQueueItem(Globals.MediaManager.Queue.CurrentIndex);
            }
        }

        private async void btnNext_Clicked(object sender, EventArgs e)
        {
            if (Globals.MediaManager.Queue.HasNext)
            {
                if (Globals.MediaManager.Queue.Current.Album.ToLower() != "favourites")
                {
                    // For example, a current Year of 3 looks for an item with Year 4; HasNext
                    // guards the CurrentIndex + 1 fallback used when none has it.
                    var nextTrack = Globals.MediaManager.Queue.Current.Year + 1;

                    // LastOrDefault() picks the final match when several items share the same Year
                    // value, whereas the previous handler takes the first; where the queue wraps
                    // round the category and none has it, the next item in the queue is taken.
                    var filteredItem = Globals.MediaManager.Queue.MediaItems.Where(x => x.Year == nextTrack).LastOrDefault() ?? Globals.MediaManager.Queue.MediaItems[Globals.MediaManager.Queue.CurrentIndex + 1];
                    var selectedIndex = Globals.MediaManager.Queue.MediaItems.IndexOf(filteredItem);
                    Globals.MediaManager.Queue.CurrentIndex = selectedIndex;
                }
                else
                {
                    // In favourites the queue index simply steps forward by one.
                    var selectedIndex = Globals.MediaManager.Queue.CurrentIndex + 1;
                    Globals.MediaManager.Queue.CurrentIndex = selectedIndex;
                }

                await Globals.MediaManager.PlayQueueItem(Globals.MediaManager.Queue.CurrentIndex);
                UpdateUI();
            }
        }

        private void StackMenu_Tapped(object sender, EventArgs e)
        {
            // The menu is bound only while the queue has a current item.
            if (Globals.MediaManager.Queue.Current != null)
            {
                BindMenu();
            }
        }

        private void Close_Clicked(object sender, EventArgs e)
        {
            // Closing hides the audio grid, shows the home grid and brings back the navigation
            // bar.
            GridAudio.IsVisible = false;
            GridHome.IsVisible = true;
            NavigationPage.SetHasNavigationBar(this, true);
        }
        private void Exit_Clicked(object sender, EventArgs e)
        {
            // The last played title is cleared before the platform service is asked to close the
            // app.
            Globals.LastPlayedModel.Title = null;
            DependencyService.Get<IAndroidMethods>().CloseApp();
        }

        private void btnCategory_Clicked(object sender, EventArgs e)
        {
            // Switching to categories shows the home stack, hides both audio stacks and enables
            // only the favourites toggle.
            StackHome.IsVisible = true;
            StackCategoryAudio.IsVisible = false;
            StackFavouriteAudio.IsVisible = false;

            btnCategory.Source = "ChooseCatHover.png";
            btnCategory.IsEnabled = false;
            btnFavAudio.Source = "FavAudio.png";
            btnFavAudio.IsEnabled = true;

            _isCatVisible = true;
            _isCatAudioVisible = true;
            _isFavVisible = false;
        }

        private void btnFavAudio_Clicked(object sender, EventArgs e)
        {
            // The favourites image's ClassId is used as the category id, with true passed to
            // BindCategoryList.
            var clickedItem = (Image)sender;
            var catId = clickedItem.ClassId;
            BindCategoryList(catId, true);
        }
    }
}
