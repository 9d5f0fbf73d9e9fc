// Stands in for CommunityToolkit.Maui (CommunityToolkit.Maui.Layouts): the key that names a state view.
namespace CommunityToolkit.Maui.Layouts;

/// <summary>Attached <c>StateKey</c>: the state in which a view of <see cref="StateContainer.StateViewsProperty"/> is shown.</summary>
public static class StateView
{
    public static readonly BindableProperty StateKeyProperty =
        BindableProperty.CreateAttached("StateKey", typeof(string), typeof(StateView), null,
            propertyChanged: (bindable, _, _) => StateContainer.OnStateKeyChanged(bindable));

    public static string GetStateKey(BindableObject bindable) => (string)bindable.GetValue(StateKeyProperty);

    public static void SetStateKey(BindableObject bindable, string value) => bindable.SetValue(StateKeyProperty, value);
}
