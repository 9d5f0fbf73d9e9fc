/*
 * Shows one signature invitation, with a document card and a list of its signers, built entirely
 * in code and bound to an Invite. The Invite comes either through the query property or, when an
 * "inviteId" query arrives, from the server. Each signer row is produced by a data template that
 * binds against that signer item.
 */
using LanmeLia.Components;
using LanmeLia.Helpers.Enums;
using LanmeLia.Service;
using LanmeLia.Services;
using LanmeLia.Services.Exceptions;
using LanmeLia.Views.Shared;
using Newtonsoft.Json;

namespace LanmeLia.Views.Documents;

[QueryProperty(nameof(Invite), nameof(Invite))]
public partial class SignatureDetailPage : ContentPage, IQueryAttributable
{
    Invite invite;

    /// <summary>
    /// The invitation shown; the page binds to it.
    /// </summary>
    public Invite Invite
    {
        get => invite;
        // Setting BindingContext here makes every binding in the code-built tree re-evaluate
        // against the new invitation, including the Signers list.
        set { invite = value; BindingContext = value; }
    }

    public SignatureDetailPage()
    {
        InitializeComponent();
        // This runs after the view is built, so the page is registered with ExceptionHandler
        // before any query handling can call Handle.
        ExceptionHandler.View = this;
    }

    /// <summary>
    /// Builds the view in code: the document card, then one row per signer.
    /// </summary>
    private void InitializeComponent()
    {
        Title = "Assinatura de documento";

        var rootGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Star)),
            RowSpacing = 0d
        };

        rootGrid.Children.Add(new PelbeTecNavigationBar());

        var scrollView = new ScrollView();
        Grid.SetRow(scrollView, 1);

        var mainStack = new StackLayout
        {
            Spacing = 16d,
            Padding = new Thickness(8d, 16d)
        };

        // Document
        var documentCard = new Border { Style = (Style)FindResource("Card") };
        var documentStack = new VerticalStackLayout { Spacing = 8d };
        documentStack.Children.Add(new Label { Text = "Documento", Style = (Style)FindResource("SectionTitle") });

        var nameLabel = new Label { FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) };
        nameLabel.SetBinding(Label.TextProperty, new Binding(nameof(Invite.DocumentName)));
        documentStack.Children.Add(nameLabel);

        var descriptionLabel = new Label { TextColor = (Color)FindResource("nMediumGray") };
        descriptionLabel.SetBinding(Label.TextProperty, new Binding(nameof(Invite.Description)));
        documentStack.Children.Add(descriptionLabel);

        var sentLabel = new Label { TextColor = (Color)FindResource("nMediumGray") };
        sentLabel.SetBinding(Label.TextProperty, new Binding(nameof(Invite.SentAt), stringFormat: "Enviado em {0:dd/MM/yyyy}"));
        documentStack.Children.Add(sentLabel);

        documentCard.Content = documentStack;
        mainStack.Children.Add(documentCard);

        // Signers
        var signersCard = new Border { Style = (Style)FindResource("Card") };
        var signersStack = new VerticalStackLayout { Spacing = 16d };
        signersStack.Children.Add(new Label { Text = "Assinaturas", Style = (Style)FindResource("SectionTitle") });

        var signerList = new VerticalStackLayout { Spacing = 16d };
        signerList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(Invite.Signers)));
        BindableLayout.SetItemTemplate(signerList, CreateSignatureTemplate());
        signersStack.Children.Add(signerList);

        signersCard.Content = signersStack;
        mainStack.Children.Add(signersCard);

        scrollView.Content = mainStack;
        rootGrid.Children.Add(scrollView);

        Content = rootGrid;
    }

    /// <summary>
    /// An "inviteId" query loads that invitation from the server; an Invite object is set
    /// through the query property.
    /// </summary>
    public async void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        // With no "inviteId" key the current Invite, possibly set through the query property, is
        // left as it is.
        if (!query.TryGetValue("inviteId", out object? id))
            return;
        try
        {
            // For an id of 42, the request path is "v1/document/invite/42". The method is async
            // void, so failures must be caught here because no caller can await them.
            Invite = JsonConvert.DeserializeObject<Invite>(await ApiService.GetAsync($"v1/document/invite/{id}", false));
        }
        catch (Exception ex)
        {
            // On failure Invite stays unchanged.
            await ExceptionHandler.Handle(ex);
        }
    }

    private DataTemplate CreateSignatureTemplate()
    {
        // The factory runs once per signer, and each grid takes that signer as its BindingContext.
        return new DataTemplate(() =>
        {
            // Column 0 holds the avatar, and column 1 holds the text details.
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
            // The spans render IsSelfText followed by the name in bold.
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
            statusSpan.SetBinding(Span.TextColorProperty, "StatusColor");
            // The status text and its colour both come from the signer item, after the fixed
            // "Status: " caption.
            statusLabel.FormattedText = new FormattedString { Spans = { statusCaption, statusSpan } };
            details.Children.Add(statusLabel);

            grid.Children.Add(details);
            return grid;
        });
    }

    private object FindResource(string key)
    {
        // Page resources are checked first, then application resources. With no current
        // application the result is null.
        return Resources.TryGetValue(key, out var value) ? value : Application.Current?.Resources[key];
    }
}
