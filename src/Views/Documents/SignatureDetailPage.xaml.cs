using LanmeLia.Components;
using LanmeLia.Helpers.Enums;
using LanmeLia.Services;
using LanmeLia.Views.Shared;

namespace LanmeLia.Views.Documents;

[QueryProperty(nameof(Invite), nameof(Invite))]
public partial class SignatureDetailPage : ContentPage, IQueryAttributable
{
    private DataTemplate CreateSignatureTemplate()
    {
        // The factory runs for each item, so every signer gets its own views, and the relative
        // binding paths resolve against that signer's binding context.
        return new DataTemplate(() =>
        {
            var grid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Auto) },
                RowDefinitions = { new RowDefinition(GridLength.Auto) },
                RowSpacing = 4,
                ColumnSpacing = 16
            };

            var avatar = new CircleAvatar();
            avatar.SetBinding(CircleAvatar.SourceProperty, "User.Photo");
            avatar.SetBinding(CircleAvatar.NameProperty, "User.Name");
            avatar.SetValue(CircleAvatar.SizeProperty, 48f);
            // The avatar has no column set, so it takes column 0.
            grid.Children.Add(avatar);

            var details = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center,
                Spacing = 2
            };
            Grid.SetColumn(details, 1);

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, "User.Name");
            var selfSpan = new Span();
            selfSpan.SetBinding(Span.TextProperty, "IsSelfText");
            var nameSpan = new Span();
            nameSpan.SetBinding(Span.TextProperty, "User.Name");
            nameSpan.FontFamily = "MontserratBold";
            // The self marker comes first, so it reads as a prefix to the bold name.
            nameLabel.FormattedText = new FormattedString { Spans = { selfSpan, nameSpan } };
            details.Children.Add(nameLabel);

            var attributionLabel = new Label();
            attributionLabel.SetBinding(Label.TextProperty, new Binding("Attribution", stringFormat: "Assina como: {0}"));
            attributionLabel.FontAttributes = FontAttributes.Bold;
            attributionLabel.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
            details.Children.Add(attributionLabel);

            var statusLabel = new Label
            {
                Text = "Assina como: Parte",
                TextColor = (Color)FindResource("nMediumGray"),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            var statusCaption = new Span { Text = "Status: " };
            var statusSpan = new Span();
            statusSpan.SetBinding(Span.TextProperty, "FormattedStatus");
            // Both the status text and its colour come from the item, so they always change
            // together.
            statusSpan.SetBinding(Span.TextColorProperty, "StatusColor");
            statusLabel.FormattedText = new FormattedString { Spans = { statusCaption, statusSpan } };
            details.Children.Add(statusLabel);

            grid.Children.Add(details);
            return grid;
        });
    }

    private object FindResource(string key)
    {
        // The page's own resources are checked first, then the application's. A key missing from
        // both makes the indexer throw, and with no current application the result is null.
        return Resources.TryGetValue(key, out var value) ? value : Application.Current?.Resources[key];
    }
}
