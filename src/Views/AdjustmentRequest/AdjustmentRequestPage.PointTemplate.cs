/*
 * Builds the visual tree for one item in a reorderable list of adjustment points: a drop
 * placeholder above a card holding a formatted title, remove and drag icons, and date and time
 * pickers. Item values bind to each item's own context, while commands bind through ListRoot's
 * BindingContext and pass the item itself as the parameter. Drag and drop raise both page event
 * handlers and bound commands. Styles and colors come from FindTemplateResource, which checks page
 * resources before application resources.
 */
using System.Collections.Immutable;

using PermissionStatus = Microsoft.Maui.ApplicationModel.PermissionStatus;
using LanmeLia.Components;
using LanmeLia.Views.General;
using CommunityToolkit.Maui.Core;
using System.Security.Cryptography;

namespace LanmeLia.Views.AdjustmentRequest;

public partial class AdjustmentRequestPage : ContentPage, IQueryAttributable, ICameraViewHost
{
    /// <summary>
    /// Each call builds a new tree, so every list item gets its own controls and bindings rather
    /// than sharing instances.
    /// </summary>
    private object LoadAdjustmentPointTemplate()
    {
        var itemRoot = new Grid();
        // Two auto rows: row 0 holds the drop placeholder and row 1 the card, so the placeholder
        // opens above the item it belongs to.
        itemRoot.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto)));
        itemRoot.SetValue(Grid.RowSpacingProperty, 8d);

        // The drop recognizer sits on the item root, so hovering over either the placeholder or
        // the card counts as being over this item.
        var dropGesture = new DropGestureRecognizer { AllowDrop = true };
        // With ListRoot as the source, the path BindingContext.X resolves against the list's
        // context rather than the item's, and Binding(".") hands the item itself to the command.
        dropGesture.SetBinding(DropGestureRecognizer.DragLeaveCommandProperty, new Binding("BindingContext.ItemDragLeave", source: ListRoot));
        dropGesture.SetBinding(DropGestureRecognizer.DragLeaveCommandParameterProperty, new Binding("."));
        dropGesture.SetBinding(DropGestureRecognizer.DragOverCommandProperty, new Binding("BindingContext.ItemDraggedOver", source: ListRoot));
        dropGesture.SetBinding(DropGestureRecognizer.DragOverCommandParameterProperty, new Binding("."));
        // Drop raises both this page handler and the bound ItemDropped command.
        dropGesture.Drop += Event_ItemDropped;
        dropGesture.SetBinding(DropGestureRecognizer.DropCommandProperty, new Binding("BindingContext.ItemDropped", source: ListRoot));
        dropGesture.SetBinding(DropGestureRecognizer.DropCommandParameterProperty, new Binding("."));
        itemRoot.GestureRecognizers.Add(dropGesture);

        var dropRectangle = new Microsoft.Maui.Controls.Shapes.Rectangle { HeightRequest = 100d };
        dropRectangle.SetValue(VisualElement.StyleProperty, FindTemplateResource("DropRectangle"));
        // The 100-unit placeholder appears only while the item's IsBeingDraggedOver is true.
        dropRectangle.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBeingDraggedOver"));
        itemRoot.Children.Add(dropRectangle);

        var card = new BorderView();
        card.SetValue(VisualElement.StyleProperty, FindTemplateResource("Card"));
        card.SetValue(Grid.RowProperty, 1);

        // Dragging starts from the card only, and CanDrag comes from the list context, so one
        // value turns dragging on or off for every item at once.
        var dragGesture = new DragGestureRecognizer();
        dragGesture.SetBinding(DragGestureRecognizer.CanDragProperty, new Binding("BindingContext.CanDrag", source: ListRoot));
        dragGesture.DragStarting += Element_DragStart;
        dragGesture.SetBinding(DragGestureRecognizer.DragStartingCommandProperty, new Binding("BindingContext.ItemDragged", source: ListRoot));
        dragGesture.SetBinding(DragGestureRecognizer.DragStartingCommandParameterProperty, new Binding("."));
        card.GestureRecognizers.Add(dragGesture);

        var cardTap = new TapGestureRecognizer();
        cardTap.Tapped += Element_Tapped;
        card.GestureRecognizers.Add(cardTap);

        var cardGrid = new Grid();
        cardGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollection(new RowDefinition(GridLength.Auto), new RowDefinition(GridLength.Auto)));
        cardGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollection(new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Star)));
        cardGrid.SetValue(Grid.ColumnSpacingProperty, 8d);
        cardGrid.SetValue(Grid.RowSpacingProperty, 16d);

        var titleLabel = new Label();
        titleLabel.SetValue(Label.FontSizeProperty, Device.GetNamedSize(NamedSize.Small, typeof(Label)));

        var formattedTitle = new FormattedString();
        // The title reads as Prefix in the regular face followed by Title in bold, and only the
        // bold part takes the bound TitleColor.
        var prefixSpan = new Span { FontFamily = "Montserrat" };
        prefixSpan.SetBinding(Span.TextProperty, new Binding("Prefix"));
        formattedTitle.Spans.Add(prefixSpan);

        var titleSpan = new Span { FontFamily = "MontserratBold" };
        titleSpan.SetBinding(Span.TextProperty, new Binding("Title"));
        titleSpan.SetBinding(Span.TextColorProperty, new Binding("TitleColor"));
        formattedTitle.Spans.Add(titleSpan);

        titleLabel.FormattedText = formattedTitle;
        cardGrid.Children.Add(titleLabel);

        var actions = new HorizontalStackLayout
        {
            HorizontalOptions = LayoutOptions.End,
            Spacing = 8d
        };
        // The icons sit in column 1 of row 0, aligned right on the same line as the title.
        actions.SetValue(Grid.ColumnProperty, 1);

        var removeIcon = new DynamicIcon();
        removeIcon.SetValue(DynamicIcon.IconProperty, "\uE872");
        removeIcon.SetValue(DynamicIcon.ColorProperty, FindTemplateResource("nMainRed"));
        removeIcon.SetValue(VisualElement.IsVisibleProperty, true);

        var removeTap = new TapGestureRecognizer();
        // Tapping the remove icon passes this item to RemoveItemCommand on the list context.
        removeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RemoveItemCommand", source: ListRoot));
        removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
        removeIcon.GestureRecognizers.Add(removeTap);
        actions.Children.Add(removeIcon);

        // This icon has no gesture of its own. Dragging works anywhere on the card through the
        // card's recognizer.
        var dragIcon = new DynamicIcon();
        dragIcon.SetValue(DynamicIcon.IconProperty, "\uE25D");
        dragIcon.SetValue(DynamicIcon.ColorProperty, FindTemplateResource("nMediumGray"));
        actions.Children.Add(dragIcon);

        cardGrid.Children.Add(actions);

        var datePicker = new PelbeTecDatePicker();
        datePicker.SetValue(Grid.RowProperty, 1);
        // TwoWay writes picker edits back to the item's Date and Hour properties.
        datePicker.SetBinding(PelbeTecDatePicker.DateProperty, new Binding("Date", BindingMode.TwoWay));
        cardGrid.Children.Add(datePicker);

        var timePicker = new PelbeTecTimePicker();
        timePicker.SetValue(Grid.RowProperty, 1);
        timePicker.SetValue(Grid.ColumnProperty, 1);
        timePicker.SetBinding(PelbeTecTimePicker.TimeProperty, new Binding("Hour", BindingMode.TwoWay));
        cardGrid.Children.Add(timePicker);

        card.Content = cardGrid;
        itemRoot.Children.Add(card);

        return itemRoot;
    }

    private object FindTemplateResource(string key)
    {
        // Page resources take precedence over application resources with the same key. If neither
        // holds the key, or Application.Current is null, the method returns null and the caller
        // sets that as the style or color.
        if (Resources.TryGetValue(key, out var value))
            return value;

        return Application.Current != null && Application.Current.Resources.TryGetValue(key, out value) ? value : null;
    }
}
