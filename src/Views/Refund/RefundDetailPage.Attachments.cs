/*
 * Takes a refund id from Shell query navigation, fetches that refund from the server and passes
 * the deserialized model to ApplyQueryAttributes as if it had come in as a query parameter. It
 * also builds the attachment row template. Each row's tap runs the page's PreviewFile command with
 * the tapped attachment as parameter, and row colours and styles come from page or application
 * resources.
 */
using System.Windows.Input;
using LanmeLia.Models;
using LanmeLia.Service;
using LanmeLia.Services.Exceptions;
using Newtonsoft.Json;

namespace LanmeLia.Views.Refund;

[QueryProperty(nameof(RefundId), "refundId")]
public partial class RefundDetailPage : ContentPage, IQueryAttributable
{
    string refundId;

    /// <summary>
    /// Loads the refund with this id from the server and shows it.
    /// </summary>
    public string RefundId
    {
        get => refundId;
        set
        {
            // Null and an unchanged id are ignored, so setting the same id again does not refetch.
            if (value == null || value == refundId)
                return;
            refundId = value;
            // Not awaited because a property setter cannot await; LoadRefund catches its own
            // exceptions.
            _ = LoadRefund(value);
        }
    }

    async Task LoadRefund(string id)
    {
        try
        {
            var model = JsonConvert.DeserializeObject<RefundRequestModelForDetail>(await ApiService.GetAsync($"v1/refund/{id}", false));
            // The model is keyed by its type name so ApplyQueryAttributes receives it the same way
            // as a navigation query.
            ApplyQueryAttributes(new Dictionary<string, object> { { nameof(RefundRequestModelForDetail), model } });
        }
        catch (Exception ex)
        {
            await ExceptionHandler.Handle(ex);
        }
    }

    /// <summary>
    /// Opens the tapped attachment in the phone's viewer.
    /// </summary>
    public ICommand PreviewFile => new Command<AttachmentInfo>(async file => await Launcher.Default.OpenAsync(new Uri(file.Url)));

    private DataTemplate CreateAttachmentItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var layout = new HorizontalStackLayout { Spacing = 8 };

            var tap = new TapGestureRecognizer();
            // The row's BindingContext is the AttachmentInfo, so the command binding walks up the
            // visual tree to the enclosing RefundDetailPage.
            tap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("PreviewFile",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(RefundDetailPage))));
            // "." passes the whole AttachmentInfo as the command parameter.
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

    /// <summary>
    /// Checks the page's own resources first, then the application's, and returns null when neither
    /// has the key.
    /// </summary>
    private object? FindResource(string key)
    {
        if (Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            return value;
        return null;
    }
}
