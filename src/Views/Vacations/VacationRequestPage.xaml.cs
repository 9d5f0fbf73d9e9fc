/*
 * Collects a vacation request on this page, with an optional image or PDF attachment and an
 * optional sporadic category, and posts it to the absence endpoint. The picker callbacks set the
 * attachment type and bytes, and the AttachmentData setter refreshes every bound display flag.
 * SubmitRequest validates the type and dates, uploads any attachment, builds the command from
 * VacationCommand and posts it as JSON. Any exception along the way ends in one error alert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;
using LanmeLia.Services;
using LanmeLia.Service;
using LanmeLia.Views.AdjustmentRequest;
using LanmeLia.Views.General;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using static LanmeLia.Components.PelbeTecPickerSheet;

namespace LanmeLia.Views.Vacations;

public partial class VacationRequestPage : ICameraViewHost
{
    /// <summary>
    /// Backing bytes for the attachment; null means no attachment, which is what switches the view
    /// between attach and remove states.
    /// </summary>
    byte[]? attachmentData;

    public byte[]? AttachmentData {
        get => attachmentData;
        // The display properties below are computed from these bytes and fileType rather than
        // stored, so each one must be notified here or the view would keep stale visibility.
        set {
            attachmentData = value;
            OnPropertyChanged(nameof(AttachmentData));
            OnPropertyChanged(nameof(AttachmentImage));
            OnPropertyChanged(nameof(DisplayImage));
            OnPropertyChanged(nameof(DisplayFile));
            OnPropertyChanged(nameof(DisplayAttach));
            OnPropertyChanged(nameof(DisplayRemove));
        }
    }

    public ImageSource? AttachmentImage =>
   fileType == "image" ? ImageSource.FromStream(() => new MemoryStream(AttachmentData!)) : null;

    string? fileName;

    public string? FileName
    {
        get => fileName;
        set { fileName = value; OnPropertyChanged(nameof(FileName)); }
    }

    /// <summary>
    /// Read by the computed display properties, so handlers must assign it before AttachmentData,
    /// whose setter raises their change notifications.
    /// </summary>
    string fileType = "image";

    public bool DisplayImage => fileType == "image" && AttachmentData != null;
    public bool DisplayFile => fileType == "pdf" && AttachmentData != null;
    public bool DisplayAttach => AttachmentData == null;
    public bool DisplayRemove => AttachmentData != null;

    List<PointSporadicInfo> sporadicInfo = new();

    public List<PointSporadicInfo> SporadicInfo
    {
        get => sporadicInfo;
        set
        {
            sporadicInfo = value; OnPropertyChanged(nameof(SporadicInfo)); OnPropertyChanged(nameof(SporadicDropdown));
        }
    }

    /// <summary>
    /// Entries keep SporadicInfo's order, so a dropdown index can be used directly as an index into
    /// SporadicInfo when submitting.
    /// </summary>
    public string[] SporadicDropdown => SporadicInfo.Select(x => x.ToString()!).ToArray();

    public bool DisplaySporadic => Settings.UseSporadic;

    public bool DisplayTotalDays => Settings.CompanyLocale != ECompanyLocale.Portugal;

    public VacationRequestViewModel VacationCommand { get; set; } = new();
    
    public VacationRequestPage()
    {
        InitializeComponent();
        if (Settings.UseSporadic)
        {
            // The list is loaded from the cache only when sporadic categories are enabled;
            // otherwise it stays empty.
            SporadicInfo = JsonConvert.DeserializeObject<List<PointSporadicInfo>>(Cache.PointSporadicCache)!;
        }

        BindingContext = this;
    }

    async Task SubmitRequest() 
    {
        using (LoadingHelper.Loading())
        {
            try
            {
                // Validation failures are thrown so the catch below shows their message as the
                // error alert.
                if (VacationCommand.VacationType == EUserVacationType.None) throw new Exception("Tipo de férias não informado.");
                if (VacationCommand.StartDate > VacationCommand.EndDate) throw new Exception("Data de início não pode ser posterior à data final.");

                UserDialogs.Instance.ShowLoading("Enviando...");

                string image = string.Empty;
                if (AttachmentData != null)
                    image = await UploadService.UploadImage(MediaUtils.ByteArrayToStream(attachmentData!)!, APIImageType.Solicitation, fileType == "pdf");

                UserVacationRequestCommand command = new()
                {
                    InitDate = VacationCommand.StartDate.Date,
                    EndDate = VacationCommand.EndDate.Date,
                    FromWhere = EFromWhere.DeviceOnline,
                    ImageUri = image,
                    RequestNotes = VacationCommand.Notes,
                    UserVacationType = VacationCommand.VacationType,
                };

                if (Settings.UseSporadic)
                {
                    command.SporadicCategoryId = SporadicInfo.ElementAt(sporadicDropdown.SelectedIndex).Id;
                }

                var stringData = JsonConvert.SerializeObject(command);

                // Removes "api/" from the configured base so the endpoint is built off the root,
                // e.g. "base/api/" becomes "base/v1/absence/request".
                string url = EnvironmentSettings.DisplayUrlApi.Replace("api/", "");

                await ApiService.PostAsync(stringData, $"{url}v1/absence/request", true);

                await DisplayAlert(LanmeLia.Resources.AppResources.Alert, "Sua solicitação foi enviada com sucesso!", "OK");

                // Navigation back runs only after a successful post, so a failure leaves the user
                // on the form with their input.
                await Shell.Current.GoToAsync("..");
            }
            catch (Exception ex)
            {
                await DisplayAlert(LanmeLia.Resources.AppResources.Error, ex.Message, "OK");
            }
        }
    }

    public async Task<byte[]?> ShowAsync()
    {
        // Satisfies ICameraViewHost by handing the capture to the page's camera view and returning
        // its bytes.
        return await cameraView.ShowAsync();
    }

    private void Picker_ImageAvailable(byte[] bytes)
    {
        fileType = "image";
        AttachmentData = bytes;
    }

    private void Picker_FileAvailable(PelbeTecPickerFile file)
    {
        // Assigned before the data so the notifications raised by the AttachmentData setter see
        // the new type.
        fileType = file.FileType;
        FileName = file.FileName;
        AttachmentData = file.Data as byte[];
    }

    async void SubmitRequest_Tapped(object sender, EventArgs e)
    {
        await SubmitRequest();
    }

    void SelectAttachment_Clicked(object sender, EventArgs e)
    {
        attachSheet.ToggleView();
    }

    void Dropdown_Changed(int index, string text)
    {
        // The selected index is cast straight to the enum, so the dropdown's item order must
        // follow the enum's numeric values.
        VacationCommand.VacationType = (EUserVacationType)index;
    }

    void RemoveAttachment_Clicked(object sender, EventArgs e)
    {
        // Only the bytes are cleared; FileName and fileType keep their last values until the next
        // pick replaces them.
        AttachmentData = null;
    }
}
