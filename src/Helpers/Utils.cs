/*
 * Shared helpers for palette lookup with fixed fallback colours, enum description text, a short
 * bounce animation, a decimal's scale and detecting a text deletion.
 */
using System.ComponentModel;
using System.Reflection;
using LanmeLia.Helpers.Enums;

namespace LanmeLia.Helpers;

public static class Utils
{
	// Called from static BindableProperty initialisers, before any Application exists.
	static readonly Dictionary<EAppColor, Color> Fallbacks = new()
	{
		{ EAppColor.nMediumGray, Color.FromArgb("#7E8DA7") },
		{ EAppColor.nMediumGray40, Color.FromArgb("#CBD1DC") },
		{ EAppColor.nMainBlue, Color.FromArgb("#1B59F8") },
		{ EAppColor.nMainRed, Color.FromArgb("#FF445D") },
		{ EAppColor.nLightGreen, Color.FromArgb("#2ACC6B") },
		{ EAppColor.nMainYellow, Color.FromArgb("#FDD944") },
	};

	public static Color GetAppColor(EAppColor color)
	{
		// A resource with the member's name that is a Color wins. Without a running Application or
		// such a resource, the fixed fallback colour is used.
		if (Application.Current?.Resources.TryGetValue(color.ToString(), out var value) == true && value is Color resource)
			return resource;
		return Fallbacks[color];
	}

	public static string GetEnumDescription(Enum value)
	{
		if (value == null)
			return string.Empty;
		var field = value.GetType().GetField(value.ToString());
		return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
	}

	public static async void AnimateBounceIn(object view)
	{
		if (view is not VisualElement element || element.Handler == null)
			return;
		await element.ScaleToAsync(0.9, 50);
		await element.ScaleToAsync(1, 50);
	}

	/// <summary>
	/// Reads the scale, the number of digits after the decimal point, from bits 16–23 of the flags
	/// word. For example, 1.50m gives 2 and 3m gives 0.
	/// </summary>
	public static int DecimalDigits(decimal value) => (decimal.GetBits(value)[3] >> 16) & 0xFF;

	public static bool IsDeletion(TextChangedEventArgs e) => (e.NewTextValue ?? "").Length < (e.OldTextValue ?? "").Length;
}
