/*
 * Platform hooks the shared code calls to close the app or show fixed toast messages for
 * favourites, feedback, settings and input checks.
 */
namespace PriteVel.Interfaces
{
    public interface IAndroidMethods
    {
        void CloseApp();
        void CloseAppWithToast();
        void ShowToastAddFav();
        void ShowToastRemoveFav();
        void ShowToastOnSuccesfulFeedback();
        void ShowToastOnSettingsSaved();
        void ShowToastOnIfSelectedDataIsZero();
        void ShowToastOnIfSpecialChar();
    }
}
