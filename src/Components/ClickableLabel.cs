namespace LanmeLia.Components;

/// <summary>
/// A link-style label. Its look comes from the implicit style in PelbeTecStyles.xaml; taps are
/// added by the caller with a TapGestureRecognizer.
/// </summary>
public class ClickableLabel : Label
{
}
