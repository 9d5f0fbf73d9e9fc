// Stands in for CommunityToolkit.Maui (CommunityToolkit.Maui.Layouts): shows the state view whose key matches the current state.
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace CommunityToolkit.Maui.Layouts;

/// <summary>
/// Attached <c>CurrentState</c> and <c>StateViews</c> for a layout. When the current state equals
/// the <see cref="StateView.StateKeyProperty"/> of one of the state views, the layout shows only that
/// view; its own children are set aside and come back when the state is null, empty or unknown.
/// XAML may fill the state views before or after it sets the state: both orders end the same.
/// </summary>
public static class StateContainer
{
    public static readonly BindableProperty CurrentStateProperty =
        BindableProperty.CreateAttached("CurrentState", typeof(string), typeof(StateContainer), null,
            propertyChanged: (bindable, _, _) => Apply(bindable));

    public static readonly BindableProperty StateViewsProperty =
        BindableProperty.CreateAttached("StateViews", typeof(IList<View>), typeof(StateContainer), null,
            propertyChanged: OnStateViewsChanged,
            defaultValueCreator: CreateStateViews);

    public static string GetCurrentState(BindableObject bindable) => (string)bindable.GetValue(CurrentStateProperty);

    public static void SetCurrentState(BindableObject bindable, string value) => bindable.SetValue(CurrentStateProperty, value);

    public static IList<View> GetStateViews(BindableObject bindable) => (IList<View>)bindable.GetValue(StateViewsProperty);

    public static void SetStateViews(BindableObject bindable, IList<View> value) => bindable.SetValue(StateViewsProperty, value);

    /// <summary>What a layout shows instead of its own children.</summary>
    sealed class Shown
    {
        public readonly List<IView> OwnChildren = new();
        public View StateView;
    }

    static readonly ConditionalWeakTable<BindableObject, Shown> shown = new();

    // The list whose changes re-apply the state of each layout.
    static readonly ConditionalWeakTable<INotifyCollectionChanged, BindableObject> owners = new();

    // Which layouts hold a state view in their list, so a late StateKey re-applies the state.
    static readonly ConditionalWeakTable<BindableObject, BindableObject> viewOwners = new();

    static object CreateStateViews(BindableObject bindable)
    {
        var views = new ObservableCollection<View>();
        Watch(bindable, views);
        return views;
    }

    static void OnStateViewsChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (oldValue is INotifyCollectionChanged oldList)
        {
            oldList.CollectionChanged -= OnViewsCollectionChanged;
            owners.Remove(oldList);
        }
        Watch(bindable, newValue as IList<View>);
        Apply(bindable);
    }

    static void Watch(BindableObject bindable, IList<View> views)
    {
        if (views is null)
            return;
        foreach (var view in views)
            viewOwners.AddOrUpdate(view, bindable);
        if (views is INotifyCollectionChanged observable)
        {
            owners.AddOrUpdate(observable, bindable);
            observable.CollectionChanged -= OnViewsCollectionChanged;
            observable.CollectionChanged += OnViewsCollectionChanged;
        }
    }

    static void OnViewsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (sender is not INotifyCollectionChanged list || !owners.TryGetValue(list, out var bindable))
            return;
        if (e.NewItems is not null)
            foreach (BindableObject view in e.NewItems)
                viewOwners.AddOrUpdate(view, bindable);
        Apply(bindable);
    }

    internal static void OnStateKeyChanged(BindableObject view)
    {
        if (viewOwners.TryGetValue(view, out var bindable))
            Apply(bindable);
    }

    /// <summary>Puts into the layout what its current state asks for.</summary>
    static void Apply(BindableObject bindable)
    {
        if (bindable is not Layout layout)
            return;

        var state = GetCurrentState(layout);
        View target = null;
        if (!string.IsNullOrEmpty(state))
            target = GetStateViews(layout)?.FirstOrDefault(v => string.Equals(StateView.GetStateKey(v), state, StringComparison.Ordinal));

        if (!shown.TryGetValue(layout, out var current))
        {
            current = new Shown();
            shown.Add(layout, current);
            // XAML adds a layout's own children after its property elements, so children can
            // arrive while a state view is on show; they are set aside once the layout is placed.
            layout.ParentChanged += (_, _) => Apply(layout);
            layout.HandlerChanged += (_, _) => Apply(layout);
        }

        // Everything in the layout except the state view on show is the layout's own content.
        var ownInLayout = layout.Children.Where(c => !ReferenceEquals(c, current.StateView)).ToList();
        if (ReferenceEquals(target, current.StateView) && (target is null || ownInLayout.Count == 0))
            return;

        current.OwnChildren.AddRange(ownInLayout);
        layout.Clear();

        if (target is not null)
        {
            layout.Add(target);
            current.StateView = target;
        }
        else
        {
            foreach (var child in current.OwnChildren)
                layout.Add(child);
            current.OwnChildren.Clear();
            current.StateView = null;
        }
    }
}
