/*
 * Shows a list of check-in details handed over through Shell navigation. The static Open method
 * navigates to this page's route with the list under the "details" key. Shell then calls
 * ApplyQueryAttributes, which stores the list in DayVisits. If the entry is absent or has another
 * type, it alerts and navigates back.
 */
using LanmeLia.Models.Checkin;

namespace LanmeLia.Views.Checkin;


public partial class CheckinDayDetailPage : ContentPage, IQueryAttributable
{

    private List<CheckinDetailObject> details;

    public List<CheckinDetailObject> DayVisits
    {
        get { return details; }
        set
        {
            details = value;
            OnPropertyChanged();
        }
    }

    string pageState = "Success";
    public string PageState
    {
        get => pageState;
        set
        {
            pageState = value;
            OnPropertyChanged();
        }
    }

    public CheckinDayDetailPage()
	{
		InitializeComponent();

        // Bindings resolve against the page itself, so the OnPropertyChanged calls in the
        // DayVisits and PageState setters refresh the UI.
        BindingContext = this;
    }


    public static async Task Open(List<CheckinDetailObject> detail)
    {

        try
        {

            // The "details" key must match the key ApplyQueryAttributes looks up.
            await Shell.Current.GoToAsync("CheckinDayDetailPage", true, new Dictionary<string, object>
            {
                ["details"] = detail,
            });
        }
        catch (Exception ex)
        {
            await Shell.Current.DisplayAlert("Erro", $"Erro ao abrir detalhes do checkin: {ex.Message}", "OK");
        }
    }

    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // Only an actual List of CheckinDetailObject passes this check, so an array or other
        // collection falls into the else branch.
        if (query.TryGetValue("details", out var detail) && detail is List<CheckinDetailObject> details)
        {
            DayVisits = details;
        }
        else
        {
            // Tratar caso o detalhe não seja passado corretamente
            await Shell.Current.DisplayAlert("Erro", "Detalhes do checkin não encontrados.", "OK");
            await Shell.Current.GoToAsync(".."); // Voltar para a página anterior
        }
    }

    private void Tabs_IndexChanged(object sender, int e)
    {
    }
}
