using LanmeLia.Api;
using LanmeLia.Components.Refund;
using LanmeLia.Models;

namespace LanmeLia.Views.Refund;

[QueryProperty(nameof(RefundId), "refundId")]
public partial class RefundDetailPage : ContentPage, IQueryAttributable
{
    private DataTemplate CreateAttachmentItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var layout = new HorizontalStackLayout { Spacing = 8 };

            var tap = new TapGestureRecognizer();
            // The command is looked up on the enclosing RefundDetailPage, because each item's
            // binding context is the attachment itself and holds no PreviewFile.
            tap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("PreviewFile",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(RefundDetailPage))));
            // Binding "." passes the whole attachment as the command parameter, so the command
            // receives the tapped item.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            layout.GestureRecognizers.Add(tap);

            var iconLabel = new Label();
            iconLabel.SetBinding(Label.TextProperty, new Binding(nameof(AttachmentInfo.Icon)));
            iconLabel.SetValue(Label.TextColorProperty, FindResource("nMainBlue"));
            iconLabel.SetValue(VisualElement.StyleProperty, FindResource("MaterialIcon"));
            layout.Children.Add(iconLabel);

            var nameLabel = new Label { VerticalTextAlignment = TextAlignment.Center };
            nameLabel.SetBinding(Label.TextProperty, new Binding(nameof(AttachmentInfo.FileName)));
            nameLabel.SetValue(Label.TextColorProperty, FindResource("nMainBlue"));
            layout.Children.Add(nameLabel);

            return layout;
        });
    }

    private object? FindResource(string key)
    {
        // Page resources are checked before application resources, so a page-level key overrides
        // an app-wide one of the same name.
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        // A missing key yields null, which leaves the label's color or style unset.
        return null;
    }
}
