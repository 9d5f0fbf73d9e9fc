/*
 * Builds three code-defined DataTemplates for category items: a rounded, colored badge holding an
 * icon, a title label, and a right-aligned points label inside a grid whose visibility depends on
 * the points value. Each template binds to properties of the item it is given, so one item object
 * should expose Color, Icon, Marketing_description and Points.
 */
namespace LanmeLia.Views.Benefits;

public partial class CardDetailsPage : ContentPage, IQueryAttributable
{
    /// <summary>
    /// These stay null until InitializeCategoryTemplates runs, so anything that reads them earlier
    /// gets no template.
    /// </summary>
    public DataTemplate CategoryIconItemTemplate { get; private set; }
    public DataTemplate CategoryTitleItemTemplate { get; private set; }
    public DataTemplate CategoryPointsItemTemplate { get; private set; }

    private void InitializeCategoryTemplates()
    {
        // The factory runs for each item the template creates, so every item gets its own Border
        // and Image rather than shared views.
        CategoryIconItemTemplate = new DataTemplate(() =>
        {
            var badge = new Border
            {
                WidthRequest  = 48,
                HeightRequest = 48,
                Padding       = new Microsoft.Maui.Thickness(8)
            };

            // Color and Icon are bound by string path rather than nameof, so renaming those
            // properties breaks these bindings without a compile error.
            badge.SetBinding(Border.BackgroundColorProperty,
                new Microsoft.Maui.Controls.Binding("Color"));

            badge.StrokeThickness = 0;
            badge.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
            {
                CornerRadius = new Microsoft.Maui.CornerRadius(8)
            };

            var icon = new Image();

            icon.SetBinding(Image.SourceProperty,
                new Microsoft.Maui.Controls.Binding("Icon"));

            badge.Content = icon;

            return badge;
        });

        CategoryTitleItemTemplate = new DataTemplate(() =>
        {
            var label = new Label
            {
                FontSize           = 14,
                LineHeight         = 1.28,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor          = QHRColor.Secondary700.ToColor()
            };
            label.SetBinding(Label.TextProperty, new Microsoft.Maui.Controls.Binding(nameof(CategoryDescription.Marketing_description)));
            return label;
        });

        CategoryPointsItemTemplate = new DataTemplate(() =>
        {
            var grid = new Grid();

            // Points passes through the converter, and its result decides whether the grid and the
            // label inside it are shown.
            grid.SetBinding(Grid.IsVisibleProperty,
                new Microsoft.Maui.Controls.Binding(nameof(CategoryDescription.Points),
                    converter: new NumberIsPositiveConverter()));

            var label = new Label
            {
                VerticalTextAlignment = TextAlignment.Center,
                TextColor             = QHRColor.White.ToColor(),
                HorizontalOptions     = LayoutOptions.End
            };

            label.SetBinding(Label.TextProperty, nameof(CategoryDescription.Points));
            grid.Add(label);

            return grid;
        });
    }
}
