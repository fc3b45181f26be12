// Stand-in for the Rg.Plugins.Popup package, which is not served here: a popup page, its scale
// animation settings and the navigation that keeps the stack of open popups. Nothing is drawn: a
// popup that opens prints its name.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center }
}

namespace Rg.Plugins.Popup.Animations
{
    using Rg.Plugins.Popup.Enums;

    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    using Rg.Plugins.Popup.Animations;

    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
        public ScaleAnimation Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Services
{
    using Rg.Plugins.Popup.Pages;

    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> _popupStack = new List<PopupPage>();

        /// <summary>The open popups, the top one last.</summary>
        public IReadOnlyList<PopupPage> PopupStack { get { lock (_popupStack) return _popupStack.ToArray(); } }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (_popupStack)
                _popupStack.Add(page);
            Console.WriteLine("[popup] " + page.GetType().Name);
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            lock (_popupStack)
                if (_popupStack.Count > 0)
                    _popupStack.RemoveAt(_popupStack.Count - 1);
            return Task.CompletedTask;
        }
    }
}
