// Stands in for CommunityToolkit.Maui.Markup: fluent setters for style, text, font, colour, margin and grid column.
using System.Collections.Concurrent;
using System.Reflection;

namespace CommunityToolkit.Maui.Markup;

public static class ElementExtensions
{
    public static T Style<T>(this T element, Style style) where T : VisualElement
    {
        element.Style = style;
        return element;
    }

    public static T Margin<T>(this T view, double horizontal, double vertical) where T : View
    {
        view.Margin = new Thickness(horizontal, vertical);
        return view;
    }

    public static T Column<T>(this T bindable, int column) where T : BindableObject
    {
        Grid.SetColumn(bindable, column);
        return bindable;
    }

    public static T Text<T>(this T textElement, string text) where T : BindableObject, IText
    {
        textElement.SetValue(PropertyOf(textElement, "Text"), text);
        return textElement;
    }

    public static T FontSize<T>(this T textElement, double size) where T : BindableObject, ITextStyle
    {
        textElement.SetValue(PropertyOf(textElement, "FontSize"), size);
        return textElement;
    }

    public static T Bold<T>(this T textElement) where T : BindableObject, ITextStyle
    {
        var property = PropertyOf(textElement, "FontAttributes");
        textElement.SetValue(property, (FontAttributes)textElement.GetValue(property) | FontAttributes.Bold);
        return textElement;
    }

    public static T TextColor<T>(this T textElement, Color color) where T : BindableObject, ITextStyle
    {
        textElement.SetValue(PropertyOf(textElement, "TextColor"), color);
        return textElement;
    }

    public static T TextStart<T>(this T label) where T : Label
    {
        label.HorizontalTextAlignment = TextAlignment.Start;
        return label;
    }

    static readonly ConcurrentDictionary<(Type, string), BindableProperty> properties = new();

    /// <summary>The public static <c>{name}Property</c> field of the element's type (or a base type).</summary>
    static BindableProperty PropertyOf(BindableObject element, string name) =>
        properties.GetOrAdd((element.GetType(), name), static key =>
        {
            var field = key.Item1.GetField(key.Item2 + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return field?.GetValue(null) as BindableProperty
                ?? throw new InvalidOperationException($"{key.Item1} has no bindable property {key.Item2}.");
        });
}
