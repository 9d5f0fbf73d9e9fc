/*
 * Provides a custom top bar for pages: the bar shows a title, an optional back button and an
 * optional action icon, all driven by bindable properties. Its XAML content binds to the control
 * itself. Once a handler is attached, it hides the Shell navigation bar of the page that contains
 * it and, when no title was set, copies that page's title. Tapping back animates the button,
 * raises OnBackButtonClicked, then pops the Shell page.
 */
using LanmeLia.Helpers;

namespace LanmeLia.Components;

public partial class PelbeTecNavigationBar : ContentView
{
    #region Bindable Properties
    /// <summary>
    /// Defaults to empty, which lets OnHandlerChanged fill it from the parent page's title.
    /// </summary>
    public static readonly BindableProperty TitleProperty =
        BindableProperty.Create(nameof(Title), typeof(string), typeof(PelbeTecNavigationBar), string.Empty);

    public static readonly BindableProperty ThemeColorProperty =
        BindableProperty.Create(nameof(ThemeColor), typeof(Color), typeof(PelbeTecNavigationBar),
            Utils.GetAppColor(Helpers.Enums.EAppColor.nMediumGray), propertyChanged: OnColorChanged);

    public static readonly BindableProperty ShowBackButtonProperty =
        BindableProperty.Create(nameof(ShowBackButton), typeof(bool), typeof(PelbeTecNavigationBar), true);

    /// <summary>
    /// ActionType, ActionCommand and ActionIcon share OnActionChanged, so the derived ResolvedIcon
    /// and HasAction stay current whichever of them changes.
    /// </summary>
    public static readonly BindableProperty ActionTypeProperty =
        BindableProperty.Create(nameof(ActionType), typeof(EActionType), typeof(PelbeTecNavigationBar),
            EActionType.None, propertyChanged: OnActionChanged);

    public static readonly BindableProperty ActionCommandProperty =
        BindableProperty.Create(nameof(ActionCommand), typeof(Command), typeof(PelbeTecNavigationBar),
            null, propertyChanged: OnActionChanged);

    public static readonly BindableProperty ActionIconProperty =
        BindableProperty.Create(nameof(ActionIcon), typeof(string), typeof(PelbeTecNavigationBar),
            string.Empty, propertyChanged: OnActionChanged);
    #endregion

    #region Public Properties

    public string Title
    {
        get => (string)GetValue(TitleProperty);
        set => SetValue(TitleProperty, value);
    }

    public Color ThemeColor
    {
        get => (Color)GetValue(ThemeColorProperty);
        set => SetValue(ThemeColorProperty, value);
    }

    public bool ShowBackButton
    {
        get => (bool)GetValue(ShowBackButtonProperty);
        set => SetValue(ShowBackButtonProperty, value);
    }

    public EActionType ActionType
    {
        get => (EActionType)GetValue(ActionTypeProperty);
        set => SetValue(ActionTypeProperty, value);
    }

    public Command ActionCommand
    {
        get => (Command)GetValue(ActionCommandProperty);
        set => SetValue(ActionCommandProperty, value);
    }

    public string ActionIcon
    {
        get => (string)GetValue(ActionIconProperty);
        set => SetValue(ActionIconProperty, value);
    }

    /// <summary>
    /// Computed, not bindable: for example Filter gives "nav_filter", Custom gives whatever
    /// ActionIcon holds, and None or an unknown value gives an empty string.
    /// </summary>
    public string ResolvedIcon => ActionType switch
    {
        EActionType.None => "",
        EActionType.Info => "nav_help",
        EActionType.Filter => "nav_filter",
        EActionType.Custom => ActionIcon,
        _ => ""
    };

    /// <summary>
    /// Depends only on whether a command is set, not on ActionType, so a command with ActionType
    /// None still counts as an action.
    /// </summary>
    public bool HasAction => ActionCommand != null;
    #endregion

    #region Events

    public event Action OnBackButtonClicked;

    #endregion

    #region Static Event Handlers

    /// <summary>
    /// ResolvedIcon and HasAction are plain properties without change tracking, so bindings on them
    /// refresh only because of these explicit notifications.
    /// </summary>
    private static void OnActionChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = (PelbeTecNavigationBar)bindable;
        control.OnPropertyChanged(nameof(ActionIcon));
        control.OnPropertyChanged(nameof(ResolvedIcon));
        control.OnPropertyChanged(nameof(HasAction));
    }

    private static void OnColorChanged(BindableObject bindable, object oldValue, object newValue)
    {
        ((PelbeTecNavigationBar)bindable).OnPropertyChanged(nameof(ThemeColor));
    }

    #endregion

    #region Constructor

    public PelbeTecNavigationBar()
    {
        InitializeComponent();
        // Bindings in the XAML then resolve against this control's own properties, not the host
        // page's binding context; it has to follow InitializeComponent, which creates Content.
        Content.BindingContext = this;
    }

    #endregion

    #region Event Handlers

    private async void Back_Tapped(object sender, TappedEventArgs e)
    {
        Utils.AnimateBounceIn(sender as View);

        // Subscribers run before the pop starts, while the current page is still shown.
        OnBackButtonClicked?.Invoke();

        await Shell.Current.PopAsyncAndReload();
    }

    /// <summary>
    /// Only animates the tapped view; this handler does not execute ActionCommand.
    /// </summary>
    private void Action_Tapped(object sender, TappedEventArgs e)
    {
        Utils.AnimateBounceIn(sender as View);
    }

    #endregion

    #region Lifecycle

    protected override void OnHandlerChanged()
    {
        base.OnHandlerChanged();

        var parentPage = GetParentPage();

        // Without a parent page the Shell bar is left as it is.
        if (parentPage != null)
            Shell.SetNavBarIsVisible(parentPage, false); // hide nav bar

        // An explicitly set title is kept; only an empty or whitespace title is replaced, and only
        // by a page title that is not blank.
        if (string.IsNullOrWhiteSpace(Title))
        {
            if (!string.IsNullOrWhiteSpace(parentPage?.Title))
            {
                Title = parentPage.Title;
            }
        }
    }

    /// <summary>
    /// Walks up the Parent chain and returns the first Page found, or null when the control is not
    /// yet inside a page.
    /// </summary>
    private Page GetParentPage()
    {
        Element? current = this;

        while (current != null)
        {
            if (current is Page page)
                return page;

            current = current.Parent;
        }

        return null;
    }

    #endregion

    public enum EActionType
    {
        None,
        Info,
        Filter,
        Custom
    }
}
