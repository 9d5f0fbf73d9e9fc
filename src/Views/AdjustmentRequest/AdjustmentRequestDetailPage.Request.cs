/*
 * Shows one adjustment request and lets a manager answer it. ApplyQueryAttributes reads requestId.
 * Load then fetches the request, makes it the binding context and works out DisplayOptions.
 * Approving or refusing sends a PUT to the request's approve or refuse action and then runs Load
 * again, so the shown status and options follow the server. Refusing goes through a bottom sheet:
 * the button clears RefusedReason and opens the sheet, and either the sheet's submit or its
 * Completed event sends the reason.
 */
using CommunityToolkit.Maui.Alerts;
using LanmeLia.Components;
using LanmeLia.Helpers;
using LanmeLia.Resources;
using LanmeLia.Service;
using LanmeLia.Views.Profile;
using Newtonsoft.Json;

namespace LanmeLia.Views.AdjustmentRequest {
    public partial class AdjustmentRequestDetailPage {
        VerticalStackLayout stackBefore;
        VerticalStackLayout stackAfter;
        Switch switchEmail;
        PelbeTecBottomSheet refuseReasonSheet;

        string requestId;
        AdjustmentRequestDetail request;
        bool displayOptions;
        string refusedReason;

        /// <summary>
        /// Approve and refuse show only to a manager, on a pending request of someone else.
        /// </summary>
        public bool DisplayOptions { get => displayOptions; set { displayOptions = value; OnPropertyChanged(); } }
        public string RefusedReason { get => refusedReason; set { refusedReason = value; OnPropertyChanged(); } }

        public AdjustmentRequestDetailPage() {
            InitializeComponent();
        }

        /// <summary>
        /// Query "requestId": the request to show (home notice and request list).
        /// </summary>
        public async void ApplyQueryAttributes(IDictionary<string, object> query) {
            requestId = query.TryGetValue("requestId", out var id) ? id?.ToString() : null;
            await Load();
        }

        async Task Load() {
            try {
                request = JsonConvert.DeserializeObject<AdjustmentRequestDetail>(await ApiService.GetAsync($"v1/adjustment-request/{requestId}", false));
                // The page binds to the request itself, while DisplayOptions and RefusedReason
                // live on the page.
                BindingContext = request;
                // Once answered, the status is no longer "Pendente", so the reload in Answer hides
                // the buttons.
                DisplayOptions = Settings.DisplayUserRole == "Manager" && request.userPointAdjustmentStatusStr == "Pendente"
                    && request.userId != Settings.DisplayUserId;
            }
            catch (Exception ex) {
                await DisplayAlert(AppResources.Error, ex.Message, AppResources.Ok);
            }
        }

        async void Profile_Tapped(object sender, EventArgs e) {
            // Ignored until a request has loaded.
            if (request != null)
                await ProfilePage.Open(request.userId);
        }

        async void DownloadPDF_Clicked(object sender, EventArgs e) {
            try {
                // A null or relative imageUri makes the Uri constructor throw, which shows as an
                // error alert.
                await Launcher.Default.OpenAsync(new Uri(request.imageUri));
            }
            catch (Exception ex) {
                await DisplayAlert(AppResources.Error, ex.Message, AppResources.Ok);
            }
        }

        void RefuseRequest_Clicked(object sender, EventArgs e) {
            RefusedReason = string.Empty;
            refuseReasonSheet.Open();
        }

        async void AcceptRequest_Clicked(object sender, EventArgs e) =>
            await Answer("approve", new { notifyByEmail = switchEmail.IsToggled }, "Solicitação aprovada");

        /// <summary>
        /// Completing the reason entry submits the same way the button does.
        /// </summary>
        void RefuseReason_Completed(object sender, EventArgs e) => SubmitRefusal_Clicked(sender, e);

        async void SubmitRefusal_Clicked(object sender, EventArgs e) {
            // A blank reason keeps the sheet open and only shows a toast.
            if (string.IsNullOrWhiteSpace(RefusedReason)) {
                await Toast.Make(AppResources.AdjustmentDetailFillInReason).Show();
                return;
            }
            refuseReasonSheet.Close();
            await Answer("refuse", new { reason = RefusedReason.Trim(), notifyByEmail = switchEmail.IsToggled }, "Solicitação recusada");
        }

        /// <summary>
        /// Sends the manager's answer, then shows the request as the server now has it.
        /// </summary>
        async Task Answer(string action, object body, string done) {
            try {
                // The loading scope covers only the PUT, not the toast or the reload.
                using (LoadingHelper.Loading("Enviando..."))
                    await ApiService.PutAsync(JsonConvert.SerializeObject(body), $"v1/adjustment-request/{requestId}/{action}", false);
                await Toast.Make(done).Show();
                await Load();
            }
            catch (Exception ex) {
                await DisplayAlert(AppResources.Error, ex.Message, AppResources.Ok);
            }
        }
    }
}
