/*
 * The assembly Dependency attribute registers this class, so shared code gets it when it calls
 * DependencyService.Get for IAndroidMethods.
 */
using Android.App;
using Android.Widget;
using PriteVel.Droid.Classes;
using PriteVel.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(AndroidMethods))]

namespace PriteVel.Droid.Classes
{
    /// <summary>
    /// Platform implementation of IAndroidMethods: each toast shows a fixed text, and closing the
    /// app finishes the activity.
    /// </summary>
    public class AndroidMethods : IAndroidMethods
    {
        /// <summary>
        /// The cast throws InvalidCastException if Forms.Context is not an Activity. Finish then
        /// closes that activity.
        /// </summary>
        public void CloseApp()
        {
            ((Activity)Forms.Context).Finish();
        }

        /// <summary>
        /// The toast is queued before the activity finishes. Show uses the application context, so
        /// the toast does not depend on the closing activity.
        /// </summary>
        public void CloseAppWithToast()
        {
            Show("Thank you for using PriteVel");
            CloseApp();
        }

        public void ShowToastAddFav()
        {
            Show("Added to favourites");
        }

        public void ShowToastRemoveFav()
        {
            Show("Removed from favourites");
        }

        public void ShowToastOnSuccesfulFeedback()
        {
            Show("Thanks for your feedback");
        }

        public void ShowToastOnSettingsSaved()
        {
            Show("Settings saved");
        }

        public void ShowToastOnIfSelectedDataIsZero()
        {
            Show("Repeat count cannot be zero");
        }

        public void ShowToastOnIfSpecialChar()
        {
            Show("Special characters are not allowed");
        }

        /// <summary>
        /// Every toast uses the short duration and the application-wide context.
        /// </summary>
        void Show(string message)
        {
            Toast.MakeText(Android.App.Application.Context, message, ToastLength.Short).Show();
        }
    }
}
