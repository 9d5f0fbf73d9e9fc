/*
 * Pairs an attach button with a remove button and wires both from bindable properties. Every
 * property change reruns Refresh. Refresh copies the two commands and the Outlined flag onto the
 * inner buttons and shows or hides the remove button according to the kind of Source.
 */
using System.Windows.Input;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;

namespace LanmeLia.Components;

/// <summary>
/// Attaches an image through <see cref="AttachCommand"/>; while <see cref="Source"/> holds an
/// attached image (a stream; a page's placeholder is a file), a second button runs
/// <see cref="RemoveCommand"/>.
/// </summary>
public class PelbeTecAttacherButton : ContentView
{
    public static readonly BindableProperty SourceProperty =
        BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(PelbeTecAttacherButton), null, propertyChanged: OnChanged);

    public static readonly BindableProperty AttachCommandProperty =
        BindableProperty.Create(nameof(AttachCommand), typeof(ICommand), typeof(PelbeTecAttacherButton), null, propertyChanged: OnChanged);

    public static readonly BindableProperty RemoveCommandProperty =
        BindableProperty.Create(nameof(RemoveCommand), typeof(ICommand), typeof(PelbeTecAttacherButton), null, propertyChanged: OnChanged);

    public static readonly BindableProperty OutlinedProperty =
        BindableProperty.Create(nameof(Outlined), typeof(bool), typeof(PelbeTecAttacherButton), false, propertyChanged: OnChanged);

    public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
    public ICommand AttachCommand { get => (ICommand)GetValue(AttachCommandProperty); set => SetValue(AttachCommandProperty, value); }
    public ICommand RemoveCommand { get => (ICommand)GetValue(RemoveCommandProperty); set => SetValue(RemoveCommandProperty, value); }
    public bool Outlined { get => (bool)GetValue(OutlinedProperty); set => SetValue(OutlinedProperty, value); }

    /// <summary>
    /// The inner buttons hold fixed text and glyphs; only their commands, outline and visibility
    /// come from this control.
    /// </summary>
    readonly PelbeTecThinButton attachButton = new() { Text = "Adicionar anexo", Icon = "\uE226" };
    readonly PelbeTecThinButton removeButton = new() { Text = "Remover anexo", Icon = "\uE872" };

    public PelbeTecAttacherButton()
    {
        // Set once, so the remove button is always red while the attach button keeps the base
        // button's default colour.
        removeButton.Color = Utils.GetAppColor(EAppColor.nMainRed);
        // Spacing of 8 between the two; a hidden remove button takes no room in the stack.
        Content = new VerticalStackLayout { Spacing = 8, Children = { attachButton, removeButton } };
        Refresh();
    }

    static void OnChanged(BindableObject bindable, object oldValue, object newValue)
        => ((PelbeTecAttacherButton)bindable).Refresh();

    void Refresh()
    {
        attachButton.Command = AttachCommand;
        attachButton.Outlined = Outlined;
        removeButton.Command = RemoveCommand;
        removeButton.Outlined = Outlined;
        // Only a StreamImageSource counts as an attachment: a file or URI source, such as a page's
        // placeholder, hides the remove button, and so does null.
        removeButton.IsVisible = Source is StreamImageSource;
    }
}
