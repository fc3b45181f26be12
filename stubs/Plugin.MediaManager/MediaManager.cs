// Stand-in for the Plugin.MediaManager package, which is not served here: a player device with a
// real queue and playing state but no sound. TrackEnded is how the host or a test says that the
// playing track reached its end.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MediaManager.Library;
using MediaManager.Media;
using MediaManager.Playback;
using MediaManager.Player;

namespace MediaManager.Library
{
    public interface IMediaItem
    {
        string Id { get; set; }
        string MediaUri { get; set; }
        string Title { get; set; }
        string DisplayTitle { get; set; }
        string Artist { get; set; }
        string Album { get; set; }
        string AlbumArtist { get; set; }
        string AlbumImageUri { get; set; }
        string DisplayImageUri { get; set; }
        string Genre { get; set; }
        string Compilation { get; set; }
        int Year { get; set; }
        int TrackNumber { get; set; }
        int DiscNumber { get; set; }
        int NumTracks { get; set; }
        bool IsMetadataExtracted { get; set; }
    }

    public class MediaItem : IMediaItem
    {
        public string Id { get; set; }
        public string MediaUri { get; set; }
        public string Title { get; set; }
        public string DisplayTitle { get; set; }
        public string Artist { get; set; }
        public string Album { get; set; }
        public string AlbumArtist { get; set; }
        public string AlbumImageUri { get; set; }
        public string DisplayImageUri { get; set; }
        public string Genre { get; set; }
        public string Compilation { get; set; }
        public int Year { get; set; }
        public int TrackNumber { get; set; }
        public int DiscNumber { get; set; }
        public int NumTracks { get; set; }
        public bool IsMetadataExtracted { get; set; }
    }
}

namespace MediaManager.Player
{
    public enum MediaPlayerState { Stopped, Buffering, Playing, Paused }
}

namespace MediaManager.Playback
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(MediaPlayerState state) => State = state;
        public MediaPlayerState State { get; }
    }
}

namespace MediaManager.Media
{
    public class MediaItemEventArgs : EventArgs
    {
        public MediaItemEventArgs(IMediaItem mediaItem) => MediaItem = mediaItem;
        public IMediaItem MediaItem { get; }
    }
}

namespace MediaManager
{
    public class MediaQueue
    {
        public List<IMediaItem> MediaItems { get; } = new List<IMediaItem>();
        public int CurrentIndex { get; set; }
        public IMediaItem Current => CurrentIndex >= 0 && CurrentIndex < MediaItems.Count ? MediaItems[CurrentIndex] : null;
        public IMediaItem Previous => HasPrevious ? MediaItems[CurrentIndex - 1] : null;
        public bool HasNext => CurrentIndex + 1 < MediaItems.Count;
        public bool HasPrevious => CurrentIndex > 0 && Current != null;

        public void Clear()
        {
            MediaItems.Clear();
            CurrentIndex = 0;
        }
    }

    public interface IMediaManager
    {
        MediaQueue Queue { get; }
        event EventHandler<StateChangedEventArgs> StateChanged;
        event EventHandler<MediaItemEventArgs> MediaItemChanged;
        event EventHandler<MediaItemEventArgs> MediaItemFinished;
        Task<IMediaItem> Play(IEnumerable<IMediaItem> items);
        Task Play();
        Task Pause();
        Task<bool> PlayPrevious();
        Task<bool> PlayQueueItem(int index);
        bool IsPlaying();
        bool IsBuffering();
        void TrackEnded();
    }

    public static class CrossMediaManager
    {
        public static IMediaManager Current { get; set; } = new MediaManagerImplementation();
    }

    public class MediaManagerImplementation : IMediaManager
    {
        MediaPlayerState _state = MediaPlayerState.Stopped;

        public MediaQueue Queue { get; } = new MediaQueue();
        public event EventHandler<StateChangedEventArgs> StateChanged;
        public event EventHandler<MediaItemEventArgs> MediaItemChanged;
        public event EventHandler<MediaItemEventArgs> MediaItemFinished;

        public async Task<IMediaItem> Play(IEnumerable<IMediaItem> items)
        {
            var list = items.ToList();
            Queue.Clear();
            Queue.MediaItems.AddRange(list);
            await PlayQueueItem(0);
            return Queue.Current;
        }

        public Task Play()
        {
            if (Queue.Current != null)
                SetState(MediaPlayerState.Playing);
            return Task.CompletedTask;
        }

        public Task Pause()
        {
            if (_state == MediaPlayerState.Playing)
                SetState(MediaPlayerState.Paused);
            return Task.CompletedTask;
        }

        public Task<bool> PlayPrevious() => PlayQueueItem(Queue.CurrentIndex - 1);

        public Task<bool> PlayQueueItem(int index)
        {
            if (index < 0 || index >= Queue.MediaItems.Count)
                return Task.FromResult(false);
            Queue.CurrentIndex = index;
            // Buffering and Playing are raised back to back here with nothing loaded, so Buffering
            // never lasts. The real player stays in Buffering while the media loads.
            SetState(MediaPlayerState.Buffering);
            SetState(MediaPlayerState.Playing);
            MediaItemChanged?.Invoke(this, new MediaItemEventArgs(Queue.Current));
            return Task.FromResult(true);
        }

        public bool IsPlaying() => _state == MediaPlayerState.Playing;

        public bool IsBuffering() => _state == MediaPlayerState.Buffering;

        /// <summary>
        /// The playing track reached its end: the next one in the queue plays, or the player stops
        /// after the last.
        /// </summary>
        public void TrackEnded()
        {
            var finished = Queue.Current;
            if (_state != MediaPlayerState.Playing || finished == null)
                return;
            if (Queue.HasNext)
                PlayQueueItem(Queue.CurrentIndex + 1);
            else
                SetState(MediaPlayerState.Stopped);
            MediaItemFinished?.Invoke(this, new MediaItemEventArgs(finished));
        }

        void SetState(MediaPlayerState state)
        {
            _state = state;
            StateChanged?.Invoke(this, new StateChangedEventArgs(state));
        }
    }
}
