// Stand-in for the Xam.Plugins.Share package, which is not served here: the device's share sheet,
// which prints what it shares.
using System;
using System.Threading.Tasks;
using Plugin.Share.Abstractions;

namespace Plugin.Share.Abstractions
{
    public class ShareMessage
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Url { get; set; }
    }
}

namespace Plugin.Share
{
    public class CrossShare
    {
        public static CrossShare Current { get; } = new CrossShare();

        public Task<bool> Share(ShareMessage message)
        {
            Console.WriteLine("[share] " + message.Title + ": " + message.Text + " " + message.Url);
            return Task.FromResult(true);
        }
    }
}
