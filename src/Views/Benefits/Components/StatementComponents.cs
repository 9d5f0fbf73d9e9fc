using LanmeLia.Helpers;
using LanmeLia.Models;
using LanmeLia.Views.Benefits.ExtractPage;

namespace LanmeLia.Views.Benefits.Components;

static class BenefitLook
{
	/// <summary>
	/// The category's colour from Colors.xaml ("b" + name).
	/// </summary>
	public static Color Of(EBenefitType category) =>
		Application.Current?.Resources.TryGetValue("b" + category, out var color) == true ? (Color)color : Colors.Gray;

	public static BindableProperty Property<TOwner>(string name, Type type, object defaultValue = null) =>
		BindableProperty.Create(name, type, typeof(TOwner), defaultValue ?? (type.IsValueType ? Activator.CreateInstance(type) : null),
			propertyChanged: (b, o, n) => ((IRefresh)b).Refresh());
}

interface IRefresh
{
	void Refresh();
}

/// <summary>
/// The statement's header: the bag's category and balance on the category colour.
/// </summary>
public class BenefitExtractDecoratedTitle : ContentView, IRefresh
{
	public static readonly BindableProperty CategoryProperty = BenefitLook.Property<BenefitExtractDecoratedTitle>(nameof(Category), typeof(EBenefitType));
	public static readonly BindableProperty ValueProperty = BenefitLook.Property<BenefitExtractDecoratedTitle>(nameof(Value), typeof(double));

	public EBenefitType Category { get => (EBenefitType)GetValue(CategoryProperty); set => SetValue(CategoryProperty, value); }
	public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

	readonly Label name = new() { TextColor = Colors.White, FontSize = 16 };
	readonly Label balance = new() { TextColor = Colors.White, FontSize = 28, FontAttributes = FontAttributes.Bold };

	public BenefitExtractDecoratedTitle()
	{
		Content = new VerticalStackLayout { Padding = 16, Spacing = 4, Children = { name, balance } };
		Refresh();
	}

	public void Refresh()
	{
		BackgroundColor = BenefitLook.Of(Category);
		name.Text = Utils.GetEnumDescription(Category);
		balance.Text = $"Saldo: {Value:C2}";
	}
}

/// <summary>
/// A group's title: the summary of the listed entries, or the day.
/// </summary>
public class BenefitTransactionGroupHeader : ContentView
{
	public BenefitTransactionGroupHeader()
	{
		var title = new Label { FontAttributes = FontAttributes.Bold };
		title.SetBinding(Label.TextProperty, new Binding(nameof(DisplayGroup.GroupTitle), converter: new DateToTimeLineConverter()));
		Content = title;
	}
}

/// <summary>
/// One statement entry: what, when and how much. A tap raises <see cref="Tapped"/>.
/// </summary>
public class BenefitExtractBanner : ContentView
{
	public event EventHandler Tapped;

	public BenefitExtractBanner()
	{
		var title = new Label { FontAttributes = FontAttributes.Bold };
		var time = new Label { FontSize = 12 };
		var value = new Label { FontAttributes = FontAttributes.Bold, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
		title.SetBinding(Label.TextProperty, nameof(BenefitExtract.Title));
		time.SetBinding(Label.TextProperty, nameof(BenefitExtract.FormattedTime));
		value.SetBinding(Label.TextProperty, nameof(BenefitExtract.FinalValue));
		value.SetBinding(Label.TextColorProperty, nameof(BenefitExtract.TransferValueColor));
		var row = new Grid { ColumnDefinitions = { new(GridLength.Star), new(GridLength.Auto) } };
		row.Add(new VerticalStackLayout { Spacing = 2, Children = { title, time } });
		row.Add(value, 1);
		var tap = new TapGestureRecognizer();
		tap.Tapped += (s, e) => Tapped?.Invoke(this, EventArgs.Empty);
		GestureRecognizers.Add(tap);
		Content = row;
	}
}

/// <summary>
/// A list cell holding the entry banner; a tap on the banner raises the cell's own Tapped, which opens the entry.
/// </summary>
public class BenefitExtractViewCell : ViewCell
{
	public BenefitExtractViewCell()
	{
		var banner = new BenefitExtractBanner();
		banner.Tapped += (s, e) => OnTapped();
		View = banner;
	}
}

/// <summary>
/// Where the category's balance is accepted.
/// </summary>
public class WhereToUseView : ContentView, IRefresh
{
	public static readonly BindableProperty CategoryProperty = BenefitLook.Property<WhereToUseView>(nameof(Category), typeof(EBenefitType));

	public EBenefitType Category { get => (EBenefitType)GetValue(CategoryProperty); set => SetValue(CategoryProperty, value); }

	readonly Label text = new();

	public WhereToUseView()
	{
		Content = text;
		Refresh();
	}

	public void Refresh() =>
		text.Text = $"Use o saldo de {Utils.GetEnumDescription(Category)} nos estabelecimentos credenciados dessa categoria.";
}
