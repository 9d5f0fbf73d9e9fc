namespace LanmeLia.Components;

/// <summary>
/// A TimePicker without the native underline. On plain net10.0 there is no native control to
/// restyle, so it is the plain TimePicker.
/// </summary>
public class CleanTimePicker : TimePicker
{
}
