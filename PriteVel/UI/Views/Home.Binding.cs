/*
 * Turns the global mantra list into media-player items and drives the Home page's views from them.
 * BindMediaItems and BindFav fill Globals.Mp3UrlList and FavMp3UrlList, while BindMediaItems and
 * BindPlayAll load those items into Globals.MediaManager's queue. UpdateUI then reads the queue's
 * current item back to set labels, images and the previous and next buttons. Each item links back
 * to its MantraModel through Id, which is the mantra's integer Id as a string, and favourite items
 * are marked by the Album "Favourites". The _category field, which BindCategoryList sets, and _id
 * choose which album and starting track the queue is built from.
 */
using PriteVel.Classes;
using PriteVel.Interfaces;
using MediaManager.Library;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace PriteVel.UI.Views
{
    public partial class Home : ContentPage
    {
        /// <summary>
        /// Appends to Mp3UrlList and FavMp3UrlList without clearing them, so each call adds every
        /// mantra again; the result is whatever Load returns.
        /// </summary>
        private async Task<bool> BindMediaItems(bool isLoadFromDB)
        {
            // Taken before either loop, so the favourites keep Mantras order, and each one's
            // position there becomes its NumTracks below.
            var dataWihtIsFavourite = Globals.Mantras.Where(x => x.IsFavourite).ToList();

            Globals.Mantras.ForEach(item =>
            {
                // Category items take their path from the platform ISQLite service's GetMusicPath,
                // while the favourite items below keep the raw Audiourl. A null Dosh or Remark
                // becomes "", and Album holds the category that queue building and BindPlayAll
                // filter on.
                Globals.Mp3UrlList.Add(new MediaManager.Library.MediaItem
                {
                    MediaUri = DependencyService.Get<PriteVel.Interfaces.ISQLite>().GetMusicPath(item.Audiourl),
                    Title = item.Dosh != null ? item.Dosh : "",
                    Artist = item.Mantra,
                    DisplayTitle = item.Remark != null ? item.Remark : "",
                    Id = item.Id.ToString(),
                    Year = item.Id,
                    Album = item.Category,
                    AlbumArtist = item.Dosh != null ? item.Dosh : "",
                    TrackNumber = item.TrackNo,
                    DiscNumber = 1,
                    IsMetadataExtracted = item.IsFavourite,
                    AlbumImageUri = item.Thumbnail
                });
            });

            // This is the 1-based position among favourites, stored in NumTracks and shown by
            // UpdateUI as the track number of a favourite.
            int indexTrack = 1;

            dataWihtIsFavourite.ForEach(item =>
            {
                Globals.FavMp3UrlList.Add(new MediaManager.Library.MediaItem
                {
                    MediaUri = item.Audiourl,
                    Title = item.Dosh != null ? item.Dosh : "",
                    DisplayTitle = item.Remark != null ? item.Remark : "",
                    Artist = item.Mantra,
                    Year = item.Id,
                    Id = item.Id.ToString(),
                    Album = "Favourites",
                    AlbumArtist = item.Dosh != null ? item.Dosh : "",
                    TrackNumber = item.TrackNo,
                    DiscNumber = 1,
                    IsMetadataExtracted = item.IsFavourite,
                    AlbumImageUri = item.Thumbnail,
                    Genre = item.Category,
                    NumTracks = indexTrack,
                });
                indexTrack = indexTrack + 1;
            });

            if (isLoadFromDB)
            {
                List<IMediaItem> albumItems = null;
                int index = 0;
                // Only the exact string "Favourites" selects the favourites list, but the Album
                // and Id matching below ignores case.
                if (_category != "Favourites")
                {
                    albumItems = Globals.Mp3UrlList.Where(x => x.Album.ToLower() == _category.ToLower()).ToList();
                    // The selected track is found by _id within the album, and FirstOrDefault
                    // takes its first copy. If nothing matches, IndexOf returns -1, which Skip
                    // treats as 0, and the loop below does not run, so the queue is the album in
                    // its original order.
                    index = albumItems.IndexOf(Globals.Mp3UrlList.Where(x => x.Id == _id.ToString() && x.Album.ToLower() == _category.ToLower()).FirstOrDefault());
                }
                else
                {
                    albumItems = Globals.FavMp3UrlList.Where(x => x.Album.ToLower() == _category.ToLower()).ToList();
                    index = albumItems.IndexOf(Globals.FavMp3UrlList.Where(x => x.Id == _id.ToString() && x.Album.ToLower() == _category.ToLower()).FirstOrDefault());
                }

                // This rotates the album to start at the chosen track. With five album items and
                // index 2, Skip keeps items 2, 3 and 4, and the loop then appends items 0 and 1,
                // so playback starts at the chosen item and wraps around.
                var queueItems = albumItems.Skip(index).Select(x => x).ToList();
                int j = 0;

                // Each pass appends the next leading item in original order; it runs exactly index
                // times, so the rotated list always has the same count as albumItems.
                while (index > 0)
                {
                    queueItems.Insert(queueItems.Count, albumItems.ElementAt(j));
                    index--;
                    j++;
                }
                // Items are added to the existing queue, which is not cleared first.
                foreach (var item in queueItems)
                {
                    Globals.MediaManager.Queue.MediaItems.Add(item);
                    // Resetting CurrentIndex to 0 keeps the player on the first rotated item,
                    // which is the selected track.
                    if (Globals.MediaManager.Queue.CurrentIndex != 0)
                    {
                        Globals.MediaManager.Queue.CurrentIndex = 0;
                    }
                }
                // Restarts the play-time counter for the newly built queue.
                Globals.PlayTimeCount = 0;
            }
            if (await Load(isLoadFromDB))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Swaps the Home stack for either the category track list or the favourites list, and
        /// updates _category, the visibility flags and the two toolbar buttons to match. For
        /// favourites, the favourites button gets its hover image and is disabled; otherwise both
        /// buttons are enabled with their plain images.
        /// </summary>
        private void BindCategoryList(string category, bool isFav = false)
        {
            if (!isFav)
            {
                // This is a deferred query rather than a list, so the case-insensitive filter is
                // evaluated when the list view enumerates it.
                categoryAudioListView.ItemsSource = Globals.Mantras.Where(x => x.Category.ToLower() == category.ToLower());
                _category = category;
                _isCatVisible = false;
                _isCatAudioVisible = true;
                StackHome.IsVisible = false;
                StackCategoryAudio.IsVisible = true;
                btnCategory.Source = "ChooseCat.png";
                btnCategory.IsEnabled = true;
                btnFavAudio.Source = "FavAudio.png";
                btnFavAudio.IsEnabled = true;
            }
            else
            {
                _category = category;
                StackHome.IsVisible = false;
                StackCategoryAudio.IsVisible = false;
                StackFavouriteAudio.IsVisible = true;
                btnCategory.Source = "ChooseCat.png";
                btnCategory.IsEnabled = true;
                btnFavAudio.Source = "FavAudioHover.png";
                btnFavAudio.IsEnabled = false;
                _isCatVisible = false;
                _isCatAudioVisible = false;
                _isFavVisible = true;
                List<MantraModel> favouriteMantras = new List<MantraModel>();
                int i = 1;
                // Numbers the favourites "1.", "2." and so on in Mantras order, writing FavTrackNo
                // onto the shared models themselves.
                Globals.Mantras.Where(x => x.IsFavourite == true).ToList().ForEach(item =>
                {
                    item.FavTrackNo = i + ".";
                    favouriteMantras.Add(item);
                    i++;
                });
                // An empty list still replaces ItemsSource, so old rows are cleared. In that case
                // the no-data label and image are shown instead of the play-all button.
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
            isFav = false;
        }

        /// <summary>
        /// Switches from the home grid to the player grid. After UpdateUI, Previous and Next are
        /// also disabled here when the queue has no previous or next item.
        /// </summary>
        private void BindMenu()
        {
            UpdateUI();

            if (!Globals.MediaManager.Queue.HasPrevious)
            {
                btnPrevAudio.IsEnabled = false;
                btnPrevAudio.Source = "Previous.png";
            }

            if (!Globals.MediaManager.Queue.HasNext)
            {
                btnNextAudio.IsEnabled = false;
                btnNextAudio.Source = "Next.png";
            }
            GridHome.IsVisible = false;
            GridAudio.IsVisible = true;
            // The navigation bar stays hidden while the player grid is shown.
            NavigationPage.SetHasNavigationBar(this, false);
        }
        /// <summary>
        /// Does nothing when the queue is empty; otherwise it updates the controls on the main
        /// thread from Queue.Current.
        /// </summary>
        public void UpdateUI()
        {
            if (Globals.MediaManager.Queue.MediaItems.Count > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Any failure, such as a Current Id missing from Mantras or a null Album, is
                    // swallowed and the remaining labels keep their old values.
                    try
                    {
                        if (Globals.MediaManager.Queue.HasPrevious)
                        {
                            btnPrevAudio.IsEnabled = true;
                            btnPrevAudio.Source = "PreviousHover.png";
                        }
                        else
                        {
                            btnPrevAudio.IsEnabled = false;
                            btnPrevAudio.Source = "Previous.png";
                        }
                        if (Globals.MediaManager.Queue.HasNext)
                        {
                            // A CurrentIndex equal to the item count is treated as past the end,
                            // so Play is shown and Next is disabled even though HasNext is true.
                            if (Globals.MediaManager.Queue.CurrentIndex == Globals.MediaManager.Queue.MediaItems.Count())
                            {
                                btnPlay.Source = "Play.png";
                                btnPlayAudio.Source = "Play.png";
                                btnNextAudio.IsEnabled = false;
                                btnNextAudio.Source = "Next.png";
                            }
                            else
                            {
                                btnNextAudio.IsEnabled = true;
                                btnNextAudio.Source = "NextHover.png";
                            }
                        }
                        else
                        {
                            // With no next item, both play icons revert to Play and Next is
                            // disabled.
                            btnPlay.Source = "Play.png";
                            btnPlayAudio.Source = "Play.png";
                            btnNextAudio.IsEnabled = false;
                            btnNextAudio.Source = "Next.png";
                        }

                        // AlbumImageUri holds the mantra's Thumbnail, so a thumbnail "x" gives the
                        // image source "x.png".
                        CategoryMenu.Source = Globals.MediaManager.Queue.Current.AlbumImageUri + ".png";
                        lblDosh.Text = Globals.MediaManager.Queue.Current.Title != null ? Globals.MediaManager.Queue.Current.Title : "";
                        lblRemark.Text = Globals.MediaManager.Queue.Current.DisplayTitle != null ? Globals.MediaManager.Queue.Current.DisplayTitle : "";

                        favImage.ClassId = Globals.MediaManager.Queue.Current.Id;
                        // Id holds the mantra's integer Id as a string, so parsing maps the queue
                        // item back to its model for the favourite icon.
                        favImage.Source = Globals.Mantras.Where(x => x.Id == int.Parse(Globals.MediaManager.Queue.Current.Id)).First().FavouriteImage;

                        lblCategoryAudio.Text = Globals.MediaManager.Queue.Current.Album != null ? Globals.MediaManager.Queue.Current.Album : "";
                        int trackNo = 0;
                        // A favourite item shows NumTracks, its 1-based position set by BindFav or
                        // BindMediaItems. Any other item shows 1 at queue index 0 and otherwise
                        // the mantra's TrackNo; for example, CurrentIndex 3 with TrackNumber 17
                        // shows "17 of 101".
                        if (Globals.MediaManager.Queue.Current.Album.ToLower() == "favourites")
                        {
                            lblTrackAudio.Text = $"{Globals.MediaManager.Queue.Current.NumTracks}"+ " of "+ "101";
                        }
                        else
                        {
                            trackNo = Globals.MediaManager.Queue.CurrentIndex == 0 ? 1 : Globals.MediaManager.Queue.Current.TrackNumber;
                            lblTrackAudio.Text = $"{ trackNo}" + " of " + "101";
                        }

                        CategoryAudioImg.Source = Globals.MediaManager.Queue.Current.DisplayImageUri != null ? Globals.MediaManager.Queue.Current.DisplayImageUri : "";
                        lblDoshAudio.Text = Globals.MediaManager.Queue.Current.Title != null ? Globals.MediaManager.Queue.Current.Title : "";
                        lblMantraAudio.Text = Globals.MediaManager.Queue.Current.Artist != null ? Globals.MediaManager.Queue.Current.Artist : "";
                        lblDoshAudioWithTrack.Text = Globals.MediaManager.Queue.Current.Title != null ? Globals.MediaManager.Queue.Current.Title : "";
                    }
                    catch
                    {
                    }
                });
            }
        }

        /// <summary>
        /// Replaces the whole queue with either the current category's items from Mp3UrlList or all
        /// of FavMp3UrlList. The Pause icons are set before Play is awaited, and afterwards
        /// UpdateUI runs and StackMenu is shown.
        /// </summary>
        private async Task BindPlayAll(bool isFav)
        {
            Globals.MediaManager.Queue.Clear();
            Globals.PlayTimeCount = 0;
            btnPlay.Source = "Pause.png";
            btnPlayAudio.Source = "Pause.png";
            if (!isFav)
            {
                // Matches Album against _category, ignoring case, where _category is the category
                // last chosen through BindCategoryList.
                var categoryMp3UrlList = Globals.Mp3UrlList.Where(x => x.Album.ToLower() == _category.ToLower()).ToList();
                await Globals.MediaManager.Play(categoryMp3UrlList);
            }
            else
            {
                await Globals.MediaManager.Play(Globals.FavMp3UrlList);
            }
            UpdateUI();
            if (!StackMenu.IsVisible)
                StackMenu.IsVisible = true;
        }

        /// <summary>
        /// Unlike BindMediaItems, this clears FavMp3UrlList first, so repeated calls leave one item
        /// per favourite mantra, with NumTracks restarting at 1. Items built here also set
        /// Compilation and leave Year unset.
        /// </summary>
        private void BindFav()
        {
            Globals.FavMp3UrlList.Clear();
            var dataWihtIsFavourite = Globals.Mantras.Where(x => x.IsFavourite).ToList();

            int indexTrack = 1;
            dataWihtIsFavourite.ForEach(item =>
            {
                Globals.FavMp3UrlList.Add(new MediaManager.Library.MediaItem
                {
                    MediaUri = item.Audiourl,
                    Title = item.Dosh != null ? item.Dosh : "",
                    DisplayTitle = item.Remark != null ? item.Remark : "",
                    Artist = item.Mantra,
                    Id = item.Id.ToString(),
                    Album = "Favourites",
                    AlbumArtist = item.Dosh != null ? item.Dosh : "",
                    TrackNumber = item.TrackNo,
                    DiscNumber = 1,
                    IsMetadataExtracted = item.IsFavourite,
                    AlbumImageUri = item.Thumbnail,
                    Genre = item.Category,
                    NumTracks = indexTrack,
                    Compilation= "Favourites"
                });
                indexTrack = indexTrack + 1;
            });
        }
    }
}
