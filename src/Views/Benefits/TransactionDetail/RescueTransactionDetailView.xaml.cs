/*
 * Builds in code, through the CommunityToolkit Markup fluent API, a card for a rescue transaction.
 * It shows a title, a date and a final value, then a share button, a separator, an icon beside a
 * receipt row, and an information note. Most bindings use typed getters on TransactionDetailPage,
 * so they resolve against the inherited BindingContext, which must be such a page. Styles and
 * colours are looked up once, in the constructor, through StaticResource, so the application
 * resources must be loaded before this view is created.
 */
using CommunityToolkit.Maui.Markup;
using LanmeLia.Components;
using LanmeLia.Models;
using LanmeLia.Views.Benefits.Components;
using static CommunityToolkit.Maui.Markup.GridRowsColumns;

namespace LanmeLia.Views.Benefits.TransactionDetail;

/// <summary>
/// Has no state of its own; everything shown comes from bindings into the hosting page's data.
/// </summary>
public class RescueTransactionDetailView : ContentView
{
    /// <summary>
    /// Builds the whole tree at once, so later changes to resources do not restyle an existing
    /// instance.
    /// </summary>
    public RescueTransactionDetailView()
    {
        // The share button's visibility binding finds the ancestor TransactionDetailPage in the
        // visual tree instead of using BindingContext, so it still works if the context differs.
        // The receipt bag's bindings pass setters, so changes to its Category or Value write back
        // into Extract.Benefit and Extract.Value. Its CategoryProperty must carry an EBenefitType
        // and its ValueProperty a string to match those setters.
        Content = new Border().Style(StaticResource<Style>("CardNoShadow")).Content(
            new VerticalStackLayout()
                .Spacing(24)
                .Children(
                    new VerticalStackLayout()
                        .Spacing(8)
                        .Children(
                            new Label()
                                .Bind(Label.TextProperty, getter: static (TransactionDetailPage x) => x.TransactionTitle)
                                .FontSize(Device.GetNamedSize(NamedSize.Medium, typeof(Label)))
                                .Bold(),
                            new Label()
                                .Bind(Label.TextProperty, getter: static (TransactionDetailPage x) => x.Extract.FormattedDate)
                                .TextColor(StaticResource<Color>("nMediumGray")),
                            new Label()
                                .Bind(Label.TextProperty, getter: static (TransactionDetailPage x) => x.Extract.FinalValue)
                                .TextColor(StaticResource<Color>("nMainRed"))
                                .FontSize(30)
                                .Bold()
                                .Margin(0, 16)),

                    new PelbeTecThinButton()
                        .Bind(VisualElement.IsVisibleProperty, nameof(TransactionDetailPage.ShowShare),
                            source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(TransactionDetailPage)))
                        .Bind(PelbeTecThinButton.CommandProperty, getter: static (TransactionDetailPage x) => x.ShareCommand)
                        .Style(StaticResource<Style>("ShareButton")),

                    new BoxView()
                        .Style(StaticResource<Style>("Separator"))
                        .Margin(16, 0),

                    new Grid { ColumnDefinitions = Columns.Define(64, Star) }
                        .Children(
                            new Label()
                                .Text("\uE5C4")
                                .Style(StaticResource<Style>("MaterialIcon"))
                                .TextColor(StaticResource<Color>("nMediumGray"))
                                .FontSize(32),
                            new BenefitSimpleReceiptBag()
                                .Column(1)
                                .Sign(-1)
                                .Bind(BenefitSimpleReceiptBag.CategoryProperty,
                                    getter: static (TransactionDetailPage x) => x.Extract.Benefit,
                                    setter: static (TransactionDetailPage x, EBenefitType b) => x.Extract.Benefit = b)
                                .Bind(BenefitSimpleReceiptBag.ValueProperty,
                                    getter: static (TransactionDetailPage x) => x.Extract.Value,
                                    setter: static (TransactionDetailPage x, string d) => x.Extract.Value = d)),

                    new Border()
                        .Style(StaticResource<Style>("informationBorder"))
                        .Content(
                            new Grid { ColumnDefinitions = Columns.Define(Auto, Star) }
                                .Style(StaticResource<Style>("informationBlockGrid"))
                                .Children(
                                    new Label()
                                        .Text("\uE88E")
                                        .Style(StaticResource<Style>("MaterialIcon")),
                                    new Label()
                                        .Style(StaticResource<Style>("informationBlockLabel"))
                                        .Column(1)
                                        .Text("Se tiver alguma dúvida sobre o valor rsgatado, por favor, entre em contato com o seu RH.")
                                        .TextStart())))
        );
    }

    /// <summary>
    /// Returns default, which is null for Style and Color, when there is no current application or
    /// the key is absent, so the fluent setters then receive null. A value of another type makes
    /// the cast throw InvalidCastException.
    /// </summary>
    private static T StaticResource<T>(string key) =>
        Application.Current is not null && Application.Current.Resources.TryGetValue(key, out var value)
            ? (T)value
            : default!;
}
