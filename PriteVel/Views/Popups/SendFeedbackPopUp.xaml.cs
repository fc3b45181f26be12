/*
 * Shows a feedback popup. On submit it checks connectivity, hides the form behind a loading popup
 * and reads the device's first resolved address. It then posts the typed text, a fixed app name
 * and that address to the feedback server as request parameters. The submit path runs
 * btnSubmit_Clicked, GetLocalIPAddress, load and then Sendfeedback, which turns the HTTP outcome
 * into an ApiProperty. The handler then pops the loading popup and pushes one alert chosen by that
 * result. IpAdress and Value are instance fields written along the way, so they keep the last
 * attempt's values.
 */
using System;
using System.Net;
using System.Linq;
using RestSharp;
using System.Net.Mail;
using System.Net.Sockets;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using PriteVel.Views;
using PriteVel.Views.Popups;

namespace PriteVel.Views.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendFeedbackPopUp : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Holds the "result" flag from the last parsed response, or false when the body could not
        /// be read; Sendfeedback copies it into Posted.
        /// </summary>
        public bool Value;
        /// <summary>
        /// Set by GetLocalIPAddress and sent by load as the "ip" parameter; it keeps its previous
        /// value, null at first, when no address resolves.
        /// </summary>
        public string IpAdress;

        public SendFeedbackPopUp()
        {
            InitializeComponent();
        }

        public void GetLocalIPAddress()
        {
            var host = Dns.GetHostEntry(Dns.GetHostName());
            // Takes only the first address the host name resolves to, which may be IPv4 or IPv6
            // depending on the order the system returns.
            var ip = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault();
            if (ip != null)
            {
                IpAdress = ip.ToString();
            }
        }

        /// <summary>
        /// Posted true with null Error means success; Posted false with a non-empty Error means a
        /// transport failure; Posted false with null Error means the server answered without a true
        /// result.
        /// </summary>
        public class ApiProperty
        {
            public bool Posted { get; set; }
            public string Error { get; set; }
        }

        public async Task<ApiProperty> load()
        {
            // Returns null for empty text, which the handler would report with its generic error,
            // though the handler already checks the text before calling.
            if (!(string.IsNullOrEmpty(txtFeedback.Text)))
            {
                string message = txtFeedback.Text;
                string appName = "ObralinGemstoneKundali";
                return (await Sendfeedback(message, appName, IpAdress));
            }
            return null;
        }

        private async void btnSubmit_Clicked(object sender, EventArgs e)
        {
            if (!(string.IsNullOrEmpty(txtFeedback.Text)))
            {
                var current = Connectivity.NetworkAccess;
                var profiles = Connectivity.ConnectionProfiles;

                // Either full internet access or any WiFi profile lets the request go ahead, so a
                // WiFi connection without internet still proceeds.
                if (current == Xamarin.Essentials.NetworkAccess.Internet || profiles.Contains(ConnectionProfile.WiFi))
                {
                    feedback.IsVisible = false;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new LoadScreen(), true);

                    // Runs before load so IpAdress is filled in for this submission.
                    GetLocalIPAddress();

                    var apiProperty = await load();
                    if (apiProperty != null)
                    {
                        // Example: a body of {"result":true} gives Posted true and Error null and
                        // lands here, while {"result":false} gives Posted false with null Error
                        // and falls to the last else branch.
                        if (apiProperty.Posted == true && string.IsNullOrEmpty(apiProperty.Error))
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new AlertPopUp("Success", "Thanks for your Suggestion"), true);
                        }
                        else if (apiProperty.Posted == false && !string.IsNullOrEmpty(apiProperty.Error))
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", apiProperty.Error), true);
                        }
                        else
                        {
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", "Something went wrong, please try again after sometime"), true);
                        }
                    }
                    else
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new AlertPopUp("Error", "Something went wrong, please try again after sometime"), true);
                    }
                }
                else
                {
                    // The loading popup was not pushed on this path, so nothing is popped before
                    // the alert.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "There is no network connection."), true);
                    return;
                }
            }
            else
            {
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new AlertPopUp("Alert", "Please enter the feedback first"), true);
            }
        }

        public async Task<ApiProperty> Sendfeedback(string message, string appname, string IpAdress)
        {
            var client = new RestClient(Classes.Globals.FeedbackServer);
            // The resource repeats the base URL the client was built with, followed by
            // /api/feedback.
            var request = new RestRequest(Classes.Globals.FeedbackServer + "/api/feedback");
            request.Method = Method.POST;
            request.AddParameter("secret", "YOUR_FEEDBACK_SECRET");
            request.AddParameter("message", message);
            request.AddParameter("appname", appname);
            request.AddParameter("ip", IpAdress);

            // Awaited, so the screen stays free while the request runs.
            IRestResponse response = await client.ExecuteAsync(request);
            // A non-empty ErrorMessage from RestSharp marks a transport failure, and its text
            // becomes the Error shown in the alert.
            if (!string.IsNullOrEmpty(response.ErrorMessage))
            {
                return new ApiProperty
                {
                    Posted = false,
                    Error = response.ErrorMessage
                };
            }
            else
            {
                // The body must be a JSON object with a boolean "result"; any other answer counts
                // as not posted, and the caller shows its generic error.
                try
                {
                    var obj = JsonConvert.DeserializeObject(response.Content) as JObject;
                    // A missing "result" key or a body that is not a JSON object throws here and
                    // falls to the catch.
                    Value = (bool)obj["result"];
                }
                catch
                {
                    Value = false;
                }
                return new ApiProperty
                {
                    Posted = Value,
                    Error = null
                };
            }
        }

        private void btnClose_Clicked(object sender, EventArgs e)
        {
            // Pops the topmost popup, which is this one while no alert is open above it.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
        }
    }
}
