/*
 * Builds the adjustment-request detail page in code: a requester header, a summary card, before
 * and after date lists that share one item template, an attachment card, status and approve/refuse
 * actions, and a refusal-reason bottom sheet spanning both rows. Most visibility follows bindings
 * to the data context, but DisplayOptions and RefusedReason bind to the page itself.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using LanmeLia.Components;
using LanmeLia.Resources;

namespace LanmeLia.Views.AdjustmentRequest {
    public partial class AdjustmentRequestDetailPage : ContentPage, IQueryAttributable {
        /// <summary>
        /// These attributes promise the four listed fields are assigned once this method returns,
        /// so callers can use them as non-null.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("stackBefore")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("stackAfter")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("switchEmail")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("refuseReasonSheet")]
        private void InitializeComponent() {
            static object StaticResource(string key) => Application.Current!.Resources[key];

            static Label SectionTitle(string text) {
                var label = new Label { Text = text };
                label.SetValue(VisualElement.StyleProperty, StaticResource("SectionTitle"));
                return label;
            }

            static BoxView Separator() {
                var separator = new BoxView();
                separator.SetValue(VisualElement.StyleProperty, StaticResource("Separator"));
                return separator;
            }

            Title = "Detalhes da solicitação";

            var combinedStackTemplate = new DataTemplate();
            var combinedStackTemplateLoader = new CombinedStackTemplateLoader();
            combinedStackTemplateLoader.parentValues = new object[] { combinedStackTemplate, this };
            combinedStackTemplateLoader.root = this;
            combinedStackTemplate.LoadTemplate = combinedStackTemplateLoader.LoadDataTemplate;
            Resources.Add("combinedStackTemplate", combinedStackTemplate);

            var rootGrid = new Grid {
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(GridLength.Auto),
                    new RowDefinition(GridLength.Star)),
            };
            rootGrid.Children.Add(new PelbeTecNavigationBar());

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);
            var contentStack = new VerticalStackLayout { Padding = new Thickness(24, 16), Spacing = 16 };

            // Requester header
            var requesterGrid = new Grid {
                Padding = new Thickness(16, 8),
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Auto),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)),
                ColumnSpacing = 16,
                IsVisible = true,
            };
            var avatar = new CircleAvatar();
            avatar.SetBinding(CircleAvatar.NameProperty, new Binding("name"));
            avatar.SetBinding(CircleAvatar.SourceProperty, new Binding("photo"));
            avatar.SetValue(CircleAvatar.SizeProperty, 64f);
            requesterGrid.Children.Add(avatar);

            var requesterStack = new StackLayout { VerticalOptions = LayoutOptions.Center, Spacing = 0 };
            Grid.SetColumn(requesterStack, 1);
            var requestedByLabel = new Label { Text = "Solicitado por", HorizontalTextAlignment = TextAlignment.Start };
            requestedByLabel.SetValue(Label.TextColorProperty, StaticResource("nMediumGray"));
            requesterStack.Children.Add(requestedByLabel);
            var requesterNameLabel = new Label { HorizontalTextAlignment = TextAlignment.Start };
            requesterNameLabel.SetBinding(Label.TextProperty, new Binding("name"));
            requesterNameLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            requesterStack.Children.Add(requesterNameLabel);
            requesterGrid.Children.Add(requesterStack);

            var profileButton = new IconButton();
            profileButton.SetValue(IconButton.IconProperty, "\ue7fd");
            Grid.SetColumn(profileButton, 2);
            profileButton.SetValue(IconButton.SizeProperty, 40d);
            profileButton.Clicked += Profile_Tapped;
            requesterGrid.Children.Add(profileButton);
            contentStack.Children.Add(requesterGrid);

            // Request summary card
            var summaryCard = new Border();
            summaryCard.SetValue(VisualElement.StyleProperty, StaticResource("Card"));
            var summaryStack = new VerticalStackLayout { Spacing = 16 };

            var typeStack = new VerticalStackLayout { Spacing = 4 };
            typeStack.Children.Add(SectionTitle("Tipo"));
            var typeLabel = new Label();
            typeLabel.SetBinding(Label.TextProperty, new Binding("StatusType"));
            typeStack.Children.Add(typeLabel);
            summaryStack.Children.Add(typeStack);
            summaryStack.Children.Add(Separator());

            var dateStack = new VerticalStackLayout { Spacing = 4 };
            dateStack.Children.Add(SectionTitle("Data da solicitação"));
            var dateLabel = new Label();
            dateLabel.SetBinding(Label.TextProperty, new Binding("dateTimeSolicitation", stringFormat: "{0:dd/MM/yyyy - dddd}"));
            dateStack.Children.Add(dateLabel);
            summaryStack.Children.Add(dateStack);
            summaryStack.Children.Add(Separator());

            var totalStack = new VerticalStackLayout { Spacing = 4 };
            totalStack.Children.Add(SectionTitle(AppResources.AdjustmentDetailTotalRequested));
            var totalLabel = new Label();
            totalLabel.SetBinding(Label.TextProperty, new Binding("totalSolicited"));
            totalStack.Children.Add(totalLabel);
            summaryStack.Children.Add(totalStack);
            summaryStack.Children.Add(Separator());

            var reasonStack = new StackLayout();
            reasonStack.Children.Add(SectionTitle(AppResources.AdjustmentDetailRequestReason));
            var reasonLabel = new Label();
            reasonLabel.SetBinding(Label.TextProperty, new Binding("reason"));
            reasonStack.Children.Add(reasonLabel);
            summaryStack.Children.Add(reasonStack);

            summaryCard.Content = summaryStack;
            contentStack.Children.Add(summaryCard);

            // Adjustment dates
            var adjustmentDatesStack = new StackLayout();
            adjustmentDatesStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowAdjustmentDates"));
            var adjustmentDatesCard = new Border();
            adjustmentDatesCard.SetValue(VisualElement.StyleProperty, StaticResource("Card"));
            adjustmentDatesCard.Padding = new Thickness(0);
            var adjustmentDatesContent = new VerticalStackLayout { Spacing = 16, Padding = new Thickness(16) };

            stackBefore = new VerticalStackLayout { Spacing = 16 };
            stackBefore.Children.Add(SectionTitle(AppResources.AdjustmentDetailBefore));

            var oldDatesGrid = new Grid();
            oldDatesGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasOldDates"));
            oldDatesGrid.ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(3, GridUnitType.Star)));
            oldDatesGrid.RowSpacing = 8;
            oldDatesGrid.RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto));
            var oldClockInsLabel = new Label { Text = AppResources.AdjustmentDetailClockIns, Margin = new Thickness(16, 0) };
            Grid.SetColumn(oldClockInsLabel, 1);
            oldDatesGrid.Children.Add(oldClockInsLabel);
            var oldClockOutsLabel = new Label { Text = AppResources.AdjustmentDetailClockOuts };
            Grid.SetColumn(oldClockOutsLabel, 2);
            oldDatesGrid.Children.Add(oldClockOutsLabel);
            var oldDatesList = new StackLayout();
            Grid.SetColumnSpan(oldDatesList, 3);
            Grid.SetRow(oldDatesList, 1);
            oldDatesList.Spacing = 4;
            oldDatesList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("combinedOldDates"));
            BindableLayout.SetItemTemplate(oldDatesList, combinedStackTemplate);
            oldDatesGrid.Children.Add(oldDatesList);
            stackBefore.Children.Add(oldDatesGrid);

            var oldDatesEmptyCard = new Border();
            oldDatesEmptyCard.SetValue(VisualElement.StyleProperty, StaticResource("CardNoShadow"));
            oldDatesEmptyCard.SetBinding(VisualElement.IsVisibleProperty, new Binding("isOldDatesEmpty"));
            oldDatesEmptyCard.Padding = new Thickness(16);
            oldDatesEmptyCard.Margin = new Thickness(0, 8);
            var oldDatesEmptyLabel = new Label { Text = AppResources.AdjustmentDetailNoEntries, HorizontalTextAlignment = TextAlignment.Center };
            oldDatesEmptyLabel.SetValue(Label.TextColorProperty, StaticResource("nMediumGray"));
            oldDatesEmptyCard.Content = oldDatesEmptyLabel;
            stackBefore.Children.Add(oldDatesEmptyCard);
            adjustmentDatesContent.Children.Add(stackBefore);

            var datesSeparator = Separator();
            datesSeparator.Margin = new Thickness(-16, 0);
            datesSeparator.HeightRequest = 2;
            adjustmentDatesContent.Children.Add(datesSeparator);

            stackAfter = new VerticalStackLayout { Spacing = 16 };
            stackAfter.Children.Add(SectionTitle(AppResources.AdjustmentDetailAfter));

            var newDatesGrid = new Grid();
            newDatesGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasNewDates"));
            newDatesGrid.ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Star),
                new ColumnDefinition(new GridLength(3, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(3, GridUnitType.Star)));
            newDatesGrid.RowSpacing = 8;
            newDatesGrid.RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto));
            var newClockInsLabel = new Label { Text = AppResources.AdjustmentDetailClockIns, Margin = new Thickness(16, 0) };
            Grid.SetColumn(newClockInsLabel, 1);
            newDatesGrid.Children.Add(newClockInsLabel);
            var newClockOutsLabel = new Label { Text = AppResources.AdjustmentDetailClockOuts };
            Grid.SetColumn(newClockOutsLabel, 2);
            newDatesGrid.Children.Add(newClockOutsLabel);
            var newDatesList = new StackLayout();
            Grid.SetColumnSpan(newDatesList, 3);
            Grid.SetRow(newDatesList, 1);
            newDatesList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("combinedNewDates"));
            BindableLayout.SetItemTemplate(newDatesList, combinedStackTemplate);
            newDatesGrid.Children.Add(newDatesList);
            stackAfter.Children.Add(newDatesGrid);

            var newDatesEmptyCard = new Border();
            newDatesEmptyCard.SetValue(VisualElement.StyleProperty, StaticResource("CardNoShadow"));
            newDatesEmptyCard.SetBinding(VisualElement.IsVisibleProperty, new Binding("isNewDatesEmpty"));
            newDatesEmptyCard.Padding = new Thickness(16);
            newDatesEmptyCard.Margin = new Thickness(0, 8);
            var newDatesEmptyLabel = new Label { Text = AppResources.AdjustmentDetailNoEntries, HorizontalTextAlignment = TextAlignment.Center };
            newDatesEmptyLabel.SetValue(Label.TextColorProperty, StaticResource("nMediumGray"));
            newDatesEmptyCard.Content = newDatesEmptyLabel;
            stackAfter.Children.Add(newDatesEmptyCard);
            adjustmentDatesContent.Children.Add(stackAfter);

            adjustmentDatesCard.Content = adjustmentDatesContent;
            adjustmentDatesStack.Children.Add(adjustmentDatesCard);
            contentStack.Children.Add(adjustmentDatesStack);

            // Attachment
            var attachmentCard = new Border();
            attachmentCard.SetValue(VisualElement.StyleProperty, StaticResource("Card"));
            attachmentCard.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAttachment"));
            var attachmentStack = new VerticalStackLayout { Spacing = 16 };
            attachmentStack.Children.Add(SectionTitle(AppResources.Attachment));
            var attachmentImage = new Image();
            attachmentImage.SetBinding(Image.SourceProperty, new Binding("imageUri"));
            attachmentImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasAttachment"));
            attachmentStack.Children.Add(attachmentImage);
            var pdfButton = new PelbeTecThinButton();
            pdfButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayPDFAttachment") {
                TargetNullValue = "False",
                FallbackValue = "False",
            });
            pdfButton.SetValue(PelbeTecThinButton.TextProperty, AppResources.PDFFile);
            pdfButton.SetValue(PelbeTecThinButton.IconProperty, "\ue226");
            pdfButton.Clicked += DownloadPDF_Clicked;
            attachmentStack.Children.Add(pdfButton);
            attachmentCard.Content = attachmentStack;
            contentStack.Children.Add(attachmentCard);

            // Status and actions
            var statusCard = new Border();
            statusCard.SetValue(VisualElement.StyleProperty, StaticResource("Card"));
            var statusStack = new VerticalStackLayout { Spacing = 16 };
            statusStack.Children.Add(SectionTitle(AppResources.AdjustmentDetailCurrentStatus));
            var statusLabel = new Label();
            statusLabel.SetBinding(Label.TextProperty, new Binding("userPointAdjustmentStatusStr"));
            statusLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            statusLabel.FontFamily = "MontserratBold";
            statusLabel.SetBinding(Label.TextColorProperty, new Binding("AdjustmentStatusColor"));
            statusStack.Children.Add(statusLabel);

            var disapprovalStack = new StackLayout();
            disapprovalStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ShowDisapprovalReason"));
            disapprovalStack.Spacing = 16;
            disapprovalStack.Children.Add(Separator());
            disapprovalStack.Children.Add(SectionTitle(AppResources.AdjustmentDetailRequestRefusedReason));
            var disapprovedReasonLabel = new Label();
            disapprovedReasonLabel.SetBinding(Label.TextProperty, new Binding("disapprovedReason") {
                FallbackValue = "Não informado",
                TargetNullValue = "Não informado",
            });
            disapprovalStack.Children.Add(disapprovedReasonLabel);
            statusStack.Children.Add(disapprovalStack);

            var optionsStack = new VerticalStackLayout();
            optionsStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayOptions",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AdjustmentRequestDetailPage))));
            optionsStack.Spacing = 16;
            optionsStack.Children.Add(Separator());
            optionsStack.Children.Add(SectionTitle(AppResources.AdjustmentDetailActions));

            var emailGrid = new Grid {
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)),
            };
            emailGrid.Children.Add(new Label { Text = AppResources.AdjustmentDetailNotifyByEmail, VerticalTextAlignment = TextAlignment.Center });
            switchEmail = new Switch { IsToggled = true };
            Grid.SetColumn(switchEmail, 1);
            emailGrid.Children.Add(switchEmail);
            optionsStack.Children.Add(emailGrid);

            var buttonsGrid = new Grid {
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star)),
                ColumnSpacing = 16,
            };
            var refuseButton = new PelbeTecThinButton();
            refuseButton.SetValue(PelbeTecThinButton.TextProperty, AppResources.AdjustmentDetailRefuse);
            refuseButton.SetValue(PelbeTecThinButton.ColorProperty, StaticResource("nMainRed"));
            refuseButton.Clicked += RefuseRequest_Clicked;
            buttonsGrid.Children.Add(refuseButton);
            var approveButton = new PelbeTecThinButton();
            approveButton.SetValue(PelbeTecThinButton.TextProperty, AppResources.AdjustmentDetailApprove);
            Grid.SetColumn(approveButton, 1);
            approveButton.SetValue(PelbeTecThinButton.ColorProperty, StaticResource("nLightGreen"));
            approveButton.Clicked += AcceptRequest_Clicked;
            buttonsGrid.Children.Add(approveButton);
            optionsStack.Children.Add(buttonsGrid);
            statusStack.Children.Add(optionsStack);

            statusCard.Content = statusStack;
            contentStack.Children.Add(statusCard);

            scrollView.Content = contentStack;
            rootGrid.Children.Add(scrollView);

            // Refusal reason sheet
            refuseReasonSheet = new PelbeTecBottomSheet();
            Grid.SetRowSpan(refuseReasonSheet, 2);
            refuseReasonSheet.SetValue(PelbeTecBottomSheet.TitleProperty, "Motivo para recusa");
            var sheetStack = new VerticalStackLayout { Spacing = 16 };
            sheetStack.Children.Add(new Label { Text = "É necessário informar um motivo para a recusa da solicitação no campo abaixo." });
            var refuseReasonEntry = new PelbeTecEntry();
            refuseReasonEntry.SetValue(PelbeTecEntry.TitleProperty, "Motivo");
            refuseReasonEntry.SetBinding(PelbeTecEntry.TextProperty, new Binding("RefusedReason", BindingMode.TwoWay,
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AdjustmentRequestDetailPage))));
            refuseReasonEntry.SetValue(PelbeTecEntry.PlaceholderProperty, AppResources.AdjustmentDetailFillInReason);
            refuseReasonEntry.Completed += RefuseReason_Completed;
            sheetStack.Children.Add(refuseReasonEntry);
            var submitRefusalButton = new PelbeTecThinButton();
            submitRefusalButton.SetValue(PelbeTecThinButton.TextProperty, AppResources.AdjustmentDetailRefuse);
            submitRefusalButton.SetValue(PelbeTecThinButton.ColorProperty, StaticResource("nMainRed"));
            submitRefusalButton.Clicked += SubmitRefusal_Clicked;
            sheetStack.Children.Add(submitRefusalButton);
            refuseReasonSheet.SetValue(PelbeTecBottomSheet.SheetContentProperty, sheetStack);
            rootGrid.Children.Add(refuseReasonSheet);

            Content = rootGrid;
        }
    }
}
