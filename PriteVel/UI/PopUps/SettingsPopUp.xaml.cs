/*
 * Shows a popup where the user sets an audio repeat count with a slider, and a label shows the
 * slider's rounded value. The slider starts from Globals.PlayTime. Save stores the rounded value
 * through the ISQLite service and copies it back into Globals.PlayTime only when that call returns
 * 1. Both Save and Close dismiss the popup. A text handler raises Android toasts for entry text
 * that is not made only of digits 1 to 9.
 */
using System;
using System.Text.RegularExpressions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;

using PriteVel.Interfaces;
using PriteVel.Classes;

namespace PriteVel.UI.PopUps
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPopUp : PopupPage
    {
        string _oldValue
        {
            get;set;
        }

        public SettingsPopUp()
        {
            InitializeComponent();

            slider.Value = PriteVel.Classes.Globals.PlayTime;
            lblSliderValue.Text = slider.Value.ToString("0") ?? "";
      
        }


        async void Save_Clicked(object sender, EventArgs e)
        {
            // The "0" format rounds to a whole number, so a slider value of 3.6 is saved as 4.
            string repeatNo = slider.Value.ToString("0");

            var repeatAudioModelSave = new RepeatAudioModel();          
            repeatAudioModelSave.RepeatNo = Convert.ToInt32(repeatNo);

            // On any result other than 1, the global and the toast are skipped, but the popup
            // still closes.
            if (DependencyService.Get<ISQLite>().UpdateRepeatNo(repeatAudioModelSave) == 1)
            {
                PriteVel.Classes.Globals.PlayTime = repeatAudioModelSave.RepeatNo;
                if (Device.RuntimePlatform == Device.Android)
                {
                    DependencyService.Get<IAndroidMethods>().ShowToastOnSettingsSaved();
                }
            }
            await PopupNavigation.Instance.PopAsync(true);
        }

        private void RepeatNo_TextChanged(object sender, TextChangedEventArgs e)
        {
            var regularexpression = new Regex(@"^[1-9]*$");
            // The pattern also accepts empty text. "0" gives the zero toast, while "a" gives the
            // special-character toast.
            if (!regularexpression.IsMatch(e.NewTextValue))
            {
                if (e.NewTextValue.StartsWith("0"))
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        DependencyService.Get<IAndroidMethods>().ShowToastOnIfSelectedDataIsZero();
                    }
                }
                else
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        DependencyService.Get<IAndroidMethods>().ShowToastOnIfSpecialChar();
                    }
                }
            }
        }
        

        async void Close_Clicked(object sender, EventArgs e)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        void slider_ValueChanged(System.Object sender, Xamarin.Forms.ValueChangedEventArgs e)
        {
            lblSliderValue.Text = slider.Value.ToString("0") ?? "";
        }
    }
}
