/*
 * Builds the refund detail screen entirely in code and binds its views to whatever view model is
 * the binding context. When navigation supplies a refund model, a new VMRefundDetail is created
 * from it and set as that context. The click and tap handlers forward to that view model's
 * methods.
 */
using LanmeLia.Components;
using LanmeLia.Models;
using LanmeLia.Services;
using LanmeLia.Services.Exceptions;
using LanmeLia.ViewModels.Refund;
using Microsoft.Extensions.Logging;
using System.Diagnostics.CodeAnalysis;

namespace LanmeLia.Views.Refund;

public partial class RefundDetailPage : ContentPage, IQueryAttributable
{
    /// <summary>
    /// Full-page overlay (ZIndex 99) that passes touches through itself but not through its
    /// children; it is emptied whenever a new refund model arrives.
    /// </summary>
    private Grid cameraContainer;

	public RefundDetailPage()
	{
		InitializeComponent();
        ExceptionHandler.View = this;
    }

    [MemberNotNull(nameof(cameraContainer))]
    private void InitializeComponent()
    {
        Title = "Detalhes do reembolso";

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

        // Requester header
        var profileGrid = new Grid
        {
            Padding = new Thickness(16d, 8d),
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto)),
            ColumnSpacing = 16d
        };
        profileGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("Request.DisplayUserProfile"));

        var avatar = new CircleAvatar();
        avatar.SetBinding(CircleAvatar.NameProperty, new Binding("Request.Name"));
        avatar.SetBinding(CircleAvatar.SourceProperty, new Binding("Request.PhotoUri"));
        avatar.SetValue(CircleAvatar.SizeProperty, 64f);
        profileGrid.Children.Add(avatar);

        var requesterStack = new StackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            Spacing = 0d
        };
        Grid.SetColumn(requesterStack, 1);

        requesterStack.Children.Add(new Label
        {
            Text = "Solicitado por",
            HorizontalTextAlignment = TextAlignment.Start,
            TextColor = (Color)StaticResource("nMediumGray")
        });

        var requesterName = new Label
        {
            HorizontalTextAlignment = TextAlignment.Start,
            FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
        };
        requesterName.SetBinding(Label.TextProperty, new Binding("Request.Name"));
        requesterStack.Children.Add(requesterName);
        profileGrid.Children.Add(requesterStack);

        var profileButton = new IconButton();
        profileButton.SetValue(IconButton.IconProperty, "\uE7FD");
        Grid.SetColumn(profileButton, 2);
        profileButton.SetValue(IconButton.SizeProperty, 40d);
        profileButton.Clicked += ViewUserProfile_Tapped;
        profileGrid.Children.Add(profileButton);

        mainStack.Children.Add(profileGrid);

        // Request details
        var detailsCard = new Border { Style = (Style)StaticResource("Card") };
        var detailsStack = new VerticalStackLayout { Spacing = 16d };

        var requestDateStack = new VerticalStackLayout { Spacing = 4d };
        requestDateStack.Children.Add(new Label { Text = "Data da solicitação", Style = (Style)StaticResource("SectionTitle") });
        var requestDateLabel = new Label();
        requestDateLabel.SetBinding(Label.TextProperty, new Binding("Request.RequestedAt", stringFormat: "{0:dd/MM/yyyy}"));
        requestDateStack.Children.Add(requestDateLabel);
        detailsStack.Children.Add(requestDateStack);

        var expenseDateStack = new VerticalStackLayout { Spacing = 4d };
        expenseDateStack.Children.Add(new Label { Text = "Data da despesa", Style = (Style)StaticResource("SectionTitle") });
        var expenseDateLabel = new Label();
        expenseDateLabel.SetBinding(Label.TextProperty, new Binding("Request.ExpenseDate", stringFormat: "{0:dd/MM/yyyy}"));
        expenseDateStack.Children.Add(expenseDateLabel);
        detailsStack.Children.Add(expenseDateStack);

        var valueStack = new VerticalStackLayout { Spacing = 4d };
        valueStack.Children.Add(new Label { Text = "Valor", Style = (Style)StaticResource("SectionTitle") });
        var valueRow = new HorizontalStackLayout { Spacing = 4d };
        var valueLabel = new Label();
        valueLabel.SetBinding(Label.TextProperty, new Binding("Request.Value", stringFormat: "R$ {0:N2}"));
        valueRow.Children.Add(valueLabel);
        var categoryLabel = new Label { TextColor = (Color)StaticResource("nMediumGray") };
        categoryLabel.SetBinding(Label.TextProperty, new Binding("Request.RefundCategory", stringFormat: "({0})"));
        categoryLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Request.DisplayCategory"));
        valueRow.Children.Add(categoryLabel);
        valueStack.Children.Add(valueRow);
        detailsStack.Children.Add(valueStack);

        detailsStack.Children.Add(new BoxView { Style = (Style)StaticResource("Separator") });

        var commentStack = new VerticalStackLayout { Spacing = 4d };
        commentStack.Children.Add(new Label { Text = "Observação", Style = (Style)StaticResource("SectionTitle") });
        var commentLabel = new Label();
        commentLabel.SetBinding(Label.TextProperty, new Binding("Request.Message"));
        commentLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Request.HasComment"));
        commentStack.Children.Add(commentLabel);

        var noCommentStack = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.Center
        };
        noCommentStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("Request.HasNoComment"));
        noCommentStack.Children.Add(new Label
        {
            Text = "\uE5CD",
            TextColor = (Color)StaticResource("nMediumGray"),
            Style = (Style)StaticResource("MaterialIcon")
        });
        noCommentStack.Children.Add(new Label
        {
            Text = "Não há observação",
            TextColor = (Color)StaticResource("nMediumGray")
        });
        commentStack.Children.Add(noCommentStack);
        detailsStack.Children.Add(commentStack);

        detailsCard.Content = detailsStack;
        mainStack.Children.Add(detailsCard);

        // Attachments
        var attachmentsCard = new Border { Style = (Style)StaticResource("Card") };
        attachmentsCard.SetBinding(VisualElement.IsVisibleProperty, new Binding("Request.HasAttachments"));
        var attachmentsStack = new VerticalStackLayout { Spacing = 16d };
        attachmentsStack.Children.Add(new Label { Text = "Anexos", Style = (Style)StaticResource("SectionTitle") });

        var attachmentList = new VerticalStackLayout();
        attachmentList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Request.RenamedAttachments"));
        attachmentList.Spacing = 16d;
        attachmentList.SetBinding(VisualElement.IsVisibleProperty, new Binding("Request.HasAttachments"));
        BindableLayout.SetItemTemplate(attachmentList, CreateAttachmentItemTemplate());
        attachmentsStack.Children.Add(attachmentList);

        attachmentsCard.Content = attachmentsStack;
        mainStack.Children.Add(attachmentsCard);

        // Status
        var statusCard = new Border { Style = (Style)StaticResource("Card") };
        var statusGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto))
        };

        var statusStack = new VerticalStackLayout { Spacing = 8d };
        statusStack.Children.Add(new Label
        {
            Text = "Status atual",
            Style = (Style)StaticResource("SectionTitle"),
            FontFamily = "MontserratMedium"
        });

        var statusLabel = new Label();
        statusLabel.SetBinding(Label.TextProperty, new Binding("Request.UserRefundStatusStr"));
        statusLabel.SetBinding(Label.TextColorProperty, new Binding("Request.RefundStatusColor"));
        statusLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
        statusStack.Children.Add(statusLabel);

        var deniedLabel = new Label();
        deniedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Request.HasDenyReason"));
        deniedLabel.SetBinding(Label.TextProperty, new Binding("Request.DeniedMotive", stringFormat: "Motivo: {0}"));
        deniedLabel.TextColor = (Color)StaticResource("nMainRed");
        statusStack.Children.Add(deniedLabel);

        var updatedLabel = new Label();
        updatedLabel.SetBinding(Label.TextProperty, new Binding("Request.UpdatedStatusText", stringFormat: "Atualizado: {0}"));
        updatedLabel.TextColor = (Color)StaticResource("nMediumGray");
        updatedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Request.HasUpdate"));
        statusStack.Children.Add(updatedLabel);

        statusGrid.Children.Add(statusStack);

        var paidCard = new Border();
        paidCard.SetBinding(VisualElement.IsVisibleProperty, new Binding("Request.WasPaid"));
        paidCard.Style = (Style)StaticResource("CardNoShadow");
        Grid.SetColumn(paidCard, 1);
        paidCard.Padding = new Thickness(16d, 8d);

        var paidStack = new VerticalStackLayout
        {
            VerticalOptions = LayoutOptions.Center,
            Spacing = 8d
        };
        var receiptTap = new TapGestureRecognizer();
        receiptTap.Tapped += ViewReceipt_Tapped;
        paidStack.GestureRecognizers.Add(receiptTap);

        paidStack.Children.Add(new Label
        {
            Text = "Pago",
            TextColor = (Color)StaticResource("nDarkGreen"),
            FontFamily = "MontserratMedium",
            HorizontalTextAlignment = TextAlignment.Center
        });
        paidStack.Children.Add(new Label
        {
            Text = "\uEF6E",
            Style = (Style)StaticResource("MaterialIcon"),
            TextColor = (Color)StaticResource("nDarkGreen"),
            FontSize = 48d
        });

        var receiptLabel = new Label
        {
            Text = "Ver extrato",
            FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
        };
        receiptLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("Request.DisplayReceipt"));
        receiptLabel.TextColor = (Color)StaticResource("nMainBlue");
        receiptLabel.HorizontalTextAlignment = TextAlignment.Center;
        paidStack.Children.Add(receiptLabel);

        paidCard.Content = paidStack;
        statusGrid.Children.Add(paidCard);
        statusCard.Content = statusGrid;
        mainStack.Children.Add(statusCard);

        // Actions
        var actionsCard = new Border { Style = (Style)StaticResource("Card") };
        actionsCard.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowActionsTitle"));
        var actionsStack = new VerticalStackLayout { Spacing = 16d };
        actionsStack.Children.Add(new Label { Text = "Ações", Style = (Style)StaticResource("SectionTitle") });

        var reopenButton = new PelbeTecThinButton();
        reopenButton.SetValue(PelbeTecThinButton.IconProperty, "\uE163");
        reopenButton.SetValue(PelbeTecThinButton.TextProperty, "Reabrir solicitação");
        reopenButton.Clicked += ReopenRequest_Clicked;
        reopenButton.SetValue(PelbeTecThinButton.OutlinedProperty, true);
        reopenButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowUserOptions"));
        reopenButton.SetValue(PelbeTecThinButton.ColorProperty, StaticResource("nMainBlue"));
        actionsStack.Children.Add(reopenButton);

        var managerStack = new VerticalStackLayout { Spacing = 16d };
        managerStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowManagerOptions"));

        var statusDropdown = new PelbeTecDropdown();
        statusDropdown.SetBinding(PelbeTecDropdown.DropdownEnumProperty, new Binding("StatusEnum"));
        statusDropdown.SetValue(PelbeTecDropdown.TitleProperty, "Alterar status para:");
        statusDropdown.SetValue(PelbeTecDropdown.PlaceholderProperty, "Selecione");
        statusDropdown.SetValue(PelbeTecDropdown.SkipFirstProperty, true);
        statusDropdown.SetBinding(PelbeTecDropdown.SelectedIndexProperty, new Binding("SelectedStatus"));
        managerStack.Children.Add(statusDropdown);

        var reasonEntry = new PelbeTecEntry();
        reasonEntry.SetValue(PelbeTecEntry.TitleProperty, "Motivo da recusa");
        reasonEntry.SetBinding(PelbeTecEntry.TextProperty, new Binding("DeniedReason"));
        reasonEntry.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayReasonEditor"));
        managerStack.Children.Add(reasonEntry);

        var notifyGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto))
        };
        notifyGrid.Children.Add(new Label
        {
            Text = "Notificar funcionário por e-mail?",
            VerticalTextAlignment = TextAlignment.Center
        });
        var notifySwitch = new Switch();
        notifySwitch.SetBinding(Switch.IsToggledProperty, new Binding("NotifyUser"));
        Grid.SetColumn(notifySwitch, 1);
        notifyGrid.Children.Add(notifySwitch);
        managerStack.Children.Add(notifyGrid);

        var updateButton = new PelbeTecThinButton();
        updateButton.SetValue(PelbeTecThinButton.IconProperty, "\uE163");
        Grid.SetRow(updateButton, 2);
        updateButton.SetValue(PelbeTecThinButton.TextProperty, "Atualizar solicitação");
        updateButton.SetValue(PelbeTecThinButton.ColorProperty, StaticResource("nMainBlue"));
        updateButton.Clicked += UpdateRequest_Clicked;
        managerStack.Children.Add(updateButton);

        actionsStack.Children.Add(managerStack);
        actionsCard.Content = actionsStack;
        mainStack.Children.Add(actionsCard);

        scrollView.Content = mainStack;
        rootGrid.Children.Add(scrollView);

        cameraContainer = new Grid
        {
            StyleId = "cameraContainer",
            ZIndex = 99,
            InputTransparent = true,
            CascadeInputTransparent = false
        };
        Grid.SetRowSpan(cameraContainer, 2);
        rootGrid.Children.Add(cameraContainer);

        Content = rootGrid;
    }

    /// <summary>
    /// Checks page resources first, then application resources; returns null when neither has the
    /// key.
    /// </summary>
    private object StaticResource(string key)
    {
        if (Resources.TryGetValue(key, out object? value))
            return value;

        Application.Current!.Resources.TryGetValue(key, out value);
        return value!;
    }

    public void ApplyQueryAttributes(IDictionary<string, object> query)
    {
        if (query.TryGetValue(nameof(RefundRequestModelForDetail), out object? value))
        {
            RefundRequestModelForDetail? model = value as RefundRequestModelForDetail;
            cameraContainer.Children.Clear();

            // A value of another type yields a null model, which is still passed on.
            this.BindingContext = new VMRefundDetail(model);
        }
    }
    public async void ViewUserProfile_Tapped(object sender, EventArgs e)
    {
        // Every handler expects ApplyQueryAttributes to have set a VMRefundDetail first.
        VMRefundDetail vm = (this.BindingContext as VMRefundDetail)!;
        await vm.DisplayProfile();
    }

    public async void ReopenRequest_Clicked(object sender, EventArgs e)
    {
        VMRefundDetail vm = (this.BindingContext as VMRefundDetail)!;
        await vm.ReopenRequest();
    }

    public async void ViewReceipt_Tapped(object sender, EventArgs e)
    {
        VMRefundDetail viewModel = (this.BindingContext as VMRefundDetail)!;

        await viewModel.ViewReceipt();
    }
    public async void UpdateRequest_Clicked(object sender, EventArgs e)
    {
        VMRefundDetail viewModel = (this.BindingContext as VMRefundDetail)!;
        await viewModel.UpdateRequestCommand.ExecuteAsync(null);
    }
}
