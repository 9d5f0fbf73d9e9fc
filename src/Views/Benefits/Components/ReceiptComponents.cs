/*
 * Draws the receipt's pieces in code: one side of a transfer, the payment line and some fluent
 * setters. Every bindable property is made through BenefitLook.Property, whose change callback
 * calls the owner's Refresh. Setting any property, in markup or through a binding, therefore
 * redraws the whole view from the current values. Each constructor builds its labels first and
 * then calls Refresh once, so a view with no properties set still shows its defaults. Refresh
 * reads only properties, never old label text, so the order in which properties are set does not
 * change the result.
 */
using LanmeLia.Components;
using LanmeLia.Helpers;
using LanmeLia.Models;

namespace LanmeLia.Views.Benefits.Components;

/// <summary>
/// One side of a receipt: the category, the person and the amount, debited (Sign -1, or Type "Savings") or credited.
/// </summary>
public class BenefitSimpleReceiptBag : ContentView, IRefresh
{
	/// <summary>
	/// Category and Benefit share one enum. Refresh shows Benefit once it has been set, even to its
	/// default value, and falls back to Category otherwise.
	/// </summary>
	public static readonly BindableProperty CategoryProperty = BenefitLook.Property<BenefitSimpleReceiptBag>(nameof(Category), typeof(EBenefitType));
	public static readonly BindableProperty BenefitProperty = BenefitLook.Property<BenefitSimpleReceiptBag>(nameof(Benefit), typeof(EBenefitType));
	public static readonly BindableProperty BenefitTextProperty = BenefitLook.Property<BenefitSimpleReceiptBag>(nameof(BenefitText), typeof(string));
	public static readonly BindableProperty ValueProperty = BenefitLook.Property<BenefitSimpleReceiptBag>(nameof(Value), typeof(string));
	public static readonly BindableProperty UserNameProperty = BenefitLook.Property<BenefitSimpleReceiptBag>(nameof(UserName), typeof(string));
	public static readonly BindableProperty UserPhotoProperty = BenefitLook.Property<BenefitSimpleReceiptBag>(nameof(UserPhoto), typeof(ImageSource));
	/// <summary>
	/// Defaults to 1, so an unset sign draws a credit. Value-type properties given no default get
	/// the type's own default, such as false for Refused.
	/// </summary>
	public static readonly BindableProperty SignProperty = BenefitLook.Property<BenefitSimpleReceiptBag>(nameof(Sign), typeof(int), 1);
	public static readonly BindableProperty TypeProperty = BenefitLook.Property<BenefitSimpleReceiptBag>(nameof(Type), typeof(string));

	public EBenefitType Category { get => (EBenefitType)GetValue(CategoryProperty); set => SetValue(CategoryProperty, value); }
	public EBenefitType Benefit { get => (EBenefitType)GetValue(BenefitProperty); set => SetValue(BenefitProperty, value); }
	public string BenefitText { get => (string)GetValue(BenefitTextProperty); set => SetValue(BenefitTextProperty, value); }
	public string Value { get => (string)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
	public string UserName { get => (string)GetValue(UserNameProperty); set => SetValue(UserNameProperty, value); }
	public ImageSource UserPhoto { get => (ImageSource)GetValue(UserPhotoProperty); set => SetValue(UserPhotoProperty, value); }
	public int Sign { get => (int)GetValue(SignProperty); set => SetValue(SignProperty, value); }
	public string Type { get => (string)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }

	readonly CircleAvatar avatar = new() { Size = 40 };
	readonly Label category = new() { FontAttributes = FontAttributes.Bold };
	readonly Label user = new();
	readonly Label amount = new() { FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };

	public BenefitSimpleReceiptBag()
	{
		var row = new Grid { ColumnSpacing = 12, ColumnDefinitions = { new(GridLength.Auto), new(GridLength.Star), new(GridLength.Auto) } };
		row.Add(avatar);
		row.Add(new VerticalStackLayout { Spacing = 2, Children = { category, user } }, 1);
		row.Add(amount, 2);
		Content = row;
		Refresh();
	}

	public void Refresh()
	{
		var benefit = IsSet(BenefitProperty) ? Benefit : Category;
		category.Text = Utils.GetEnumDescription(benefit);
		category.TextColor = BenefitLook.Of(benefit);
		user.Text = UserName;
		// With no name, the row hides both the name and the avatar and shows only the category and
		// the amount.
		user.IsVisible = !string.IsNullOrEmpty(UserName);
		avatar.Name = UserName;
		avatar.Source = UserPhoto;
		avatar.IsVisible = user.IsVisible;
		// Type "Savings" overrides Sign. Example: Value "R$ 10,00" with Sign -1 gives "- R$ 10,00"
		// in red, and with Sign 1 gives "+ R$ 10,00" in green. An empty Value clears the text but
		// still sets the colour.
		var sign = Type == "Savings" ? -1 : Sign;
		amount.Text = string.IsNullOrEmpty(Value) ? "" : $"{(sign < 0 ? "-" : "+")} {Value}";
		amount.TextColor = Utils.GetAppColor(sign < 0 ? Helpers.Enums.EAppColor.nMainRed : Helpers.Enums.EAppColor.nLightGreen);
	}
}

/// <summary>
/// How a purchase was paid: the method and card, or that it was refused.
/// </summary>
public class BenefitPaymentFormTag : ContentView, IRefresh
{
	public static readonly BindableProperty PaymentMethodProperty = BenefitLook.Property<BenefitPaymentFormTag>(nameof(PaymentMethod), typeof(string));
	public static readonly BindableProperty RefusedProperty = BenefitLook.Property<BenefitPaymentFormTag>(nameof(Refused), typeof(bool));
	public static readonly BindableProperty CardMaskProperty = BenefitLook.Property<BenefitPaymentFormTag>(nameof(CardMask), typeof(string));

	public string PaymentMethod { get => (string)GetValue(PaymentMethodProperty); set => SetValue(PaymentMethodProperty, value); }
	public bool Refused { get => (bool)GetValue(RefusedProperty); set => SetValue(RefusedProperty, value); }
	public string CardMask { get => (string)GetValue(CardMaskProperty); set => SetValue(CardMaskProperty, value); }

	readonly Label text = new();

	public BenefitPaymentFormTag()
	{
		Content = text;
		Refresh();
	}

	/// <summary>
	/// Missing parts interpolate as empty, and Trim drops the spaces left at the end. No method and
	/// no mask give "Pago com", while "Crédito" and "**** 1234" give "Pago com Crédito **** 1234".
	/// </summary>
	public void Refresh() =>
		text.Text = $"{(Refused ? "Recusada" : "Pago com")} {PaymentMethod} {CardMask}".Trim();
}

/// <summary>
/// Fluent setters the receipt views use beside the toolkit's markup.
/// </summary>
public static class ReceiptMarkup
{
	/// <summary>
	/// Each setter assigns one property and returns the same instance, typed as the caller's
	/// concrete type through T, so calls chain without casts.
	/// </summary>
	public static T Sign<T>(this T bag, int sign) where T : BenefitSimpleReceiptBag
	{
		bag.Sign = sign;
		return bag;
	}

	public static T Content<T>(this T border, View content) where T : Border
	{
		border.Content = content;
		return border;
	}

	public static T Spacing<T>(this T stack, double spacing) where T : StackBase
	{
		stack.Spacing = spacing;
		return stack;
	}

	/// <summary>
	/// Appends in the order given, after any children the layout already holds.
	/// </summary>
	public static T Children<T>(this T layout, params View[] children) where T : Layout
	{
		foreach (var child in children)
			layout.Add(child);
		return layout;
	}
}
