using LanmeLia.ViewModels.Benefits;
using Microsoft.Maui.Controls.Shapes;

namespace LanmeLia.Views.Benefits;

/// <summary>
/// Página de detalhes do cartão.
/// </summary>
public partial class CardDetailsPage : ContentPage, IQueryAttributable
{
    /// <summary>
    /// Construtor da página de detalhes do cartão.
    /// </summary>
    public CardDetailsPage(CardDetailsViewModel viewModel) : this()
	{
        BindingContext = viewModel;
    }

    /// <summary>
    /// Recebe parâmetros de consulta e passa para o ViewModel.
    /// </summary>
    /// <param name="query">Parâmetros de consulta.</param>
    private void ApplyBenefitCardQuery(IDictionary<string, object> query)
    {
        // Without the "BenefitCard" key the query is ignored and the view model never loads a
        // card.
        if (query.TryGetValue("BenefitCard", out object? cardObj))
        {
            // The constructor sets this context, so the check fails only if it was replaced later.
            if (BindingContext is CardDetailsViewModel viewModel)
            {
                viewModel.InitializeCardAsync(Convert.ToString(cardObj));
            }
        }
    }

    /// <summary>
    /// Modelo de selo arredondado e sem contorno usado na página.
    /// </summary>
    private static DataTemplate CreateCardBadgeTemplate()
    {
        // A transparent stroke keeps the 24×16 badge borderless while still clipping to 4-unit
        // corners.
        return new DataTemplate(() => new Border
        {
            WidthRequest = 24,
            HeightRequest = 16,
            StrokeShape = new RoundRectangle { CornerRadius = new CornerRadius(4, 4, 4, 4) },
            Stroke = Brush.Transparent
        });
    }
}
