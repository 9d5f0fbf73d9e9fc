namespace LanmeLia.Components;

/// <summary>
/// An Entry without the native underline. On plain net10.0 there is no native control to
/// restyle, so it is the plain Entry.
/// </summary>
public class CleanEntry : Entry
{
}
