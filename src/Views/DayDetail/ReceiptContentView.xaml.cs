/*
 * A content view displays a ReceiptRoot passed to SetReceipt, which also stores the day and source
 * id used by the actions. RequestShare sends the receipt text to the platform share sheet.
 * RequestEmail asks for confirmation, logs the request and calls the API to email the receipt,
 * then shows a toast or an alert. SetReceipt must run before either action.
 */
using System.Collections.ObjectModel;
using Acr.UserDialogs;
using LanmeLia.Database.Repositories;
using LanmeLia.Helpers;
using LanmeLia.Service;
using Newtonsoft.Json;

namespace LanmeLia.Views.DayDetail;

public partial class ReceiptContentView : ContentView
{
    public ObservableCollection<Tuple<int, ReceiptDay>> ListPoints { get; set; }
    DateTime date;

    public DateTime Date
    {
        get => date; set
        {
            this.date = value;
            // With no argument, the caller's name "Date" is raised, so bindings on Date refresh.
            OnPropertyChanged();
        }
    }

    string SourceId;

    public ReceiptContentView()
    {
        InitializeComponent();
    }

    internal void SetReceipt(ReceiptRoot receipt, DateTime sourceDate, string sourceId)
    {
        Date = sourceDate;
        SourceId = sourceId;
        BindingContext = receipt;
    }

    public async void RequestShare()
    {
        if (BindingContext is not ReceiptRoot receipt)
            return;

        await Share.Default.RequestAsync(new ShareTextRequest { Title = receipt.Header, Text = receipt.ToString() });
    }

    public async Task RequestEmail()
    {
        var confirm = await Shell.Current.DisplayAlert("Enviar por e-mail", $"Deseja receber o comprovante deste dia no e-mail {Settings.DisplayUserEmail}?", "Sim", "Não");
        // Logged before the answer is checked, so declined requests are recorded too.
        UsageLogRepository.LogAction($"Solicitou comprovante de ponto do dia {Date:dd/MM/yyyy}");

        if (confirm is false)
            return;

        using var loading = LoadingHelper.Loading();

        try
        {
            var response = await ApiService.GetAsync($"v2/point/day-receiptEmail/{SourceId}", false);

            // Serves only as a shape template; a response without this field leaves it false,
            // which counts as failure.
            var definition = new { emailSucess = false };

            var result = JsonConvert.DeserializeAnonymousType(response, definition);

            // Failure is thrown so the catch below shows its message in the same alert as request
            // errors.
            if (result.emailSucess)

                UserDialogs.Instance.Toast("Comprovante enviado com sucesso. Verifique sua caixa de entrada ou spam.");
            else
                throw new Exception("Não foi possível enviar o comprovante por e-mail.");

        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Calma ai...", ex.Message, "Ok");
        }

    }
}
