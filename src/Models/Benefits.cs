using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Service;
using Newtonsoft.Json;

namespace LanmeLia.Models;

/// <summary>
/// Benefit category; each member has a colour "b" + name in Resources/Styles/Colors.xaml.
/// </summary>
public enum EBenefitType
{
	[Description("Saldo livre")]
	GENERAL,
	[Description("Alimentação")]
	FOOD,
	[Description("Refeição")]
	MEAL,
	[Description("Mobilidade")]
	MOBILITY,
	[Description("Saúde")]
	HEALTH,
	[Description("Cultura")]
	CULTURE,
	[Description("Educação")]
	EDUCATION,
	[Description("Home office")]
	HOMEOFFICE,
}

/// <summary>
/// A benefit category with its balance; a deposit's share of one category when it is listed in
/// <see cref="BenefitExtract.Deposits"/>. Only an enabled bag (flexible balance) can be a transfer source.
/// </summary>
public class Bag : ObservableObject
{
	double balance;

	public string Id { get; set; }
	public string Name { get; set; }
	public EBenefitType FlexibleCategory { get; set; }
	public bool Enabled { get; set; }
	public double Value { get; set; }
	public double Balance
	{
		get => balance;
		set
		{
			SetProperty(ref balance, value);
			OnPropertyChanged(nameof(FormattedBalance));
		}
	}

	public string BalanceUserCategoryId => Id;
	public double Opacity => Enabled ? 1 : 0.4;
	public string ColorIcon => $"benefit_{FlexibleCategory.ToString().ToLowerInvariant()}";
	public string FormattedValue => Value.ToString("C2");
	public string FormattedBalance => Balance.ToString("N2");
}

/// <summary>
/// One bag of the signed-in user's wallet (User.Profile.Benefits), with its statement.
/// </summary>
public class BenefitBag : Bag
{
	public ObservableCollection<BenefitExtract> Extract { get; } = new();

	/// <summary>
	/// Loads the bag's statement and current balance from the server.
	/// </summary>
	public async Task FetchExtracts()
	{
		var bag = JsonConvert.DeserializeObject<BenefitBag>(await ApiService.GetAsync($"v1/benefits/bags/{Id}/extract", false));
		Balance = bag.Balance;
		Extract.Clear();
		foreach (var entry in bag.Extract)
			Extract.Add(entry);
	}
}

public class ExtractCategory
{
	public string Name { get; set; }
}

public class ExtractDetails
{
	public string CardMask { get; set; }
}

/// <summary>
/// A statement entry. Price is signed: credits positive, debits negative.
/// </summary>
public class BenefitExtract
{
	string value;

	public string Id { get; set; }
	public string OperationId { get; set; }
	public string Type { get; set; }
	public string Service { get; set; }
	public ExtractCategory Category { get; set; }
	public string City { get; set; }
	public string State { get; set; }
	public string Establishment { get; set; }
	public string Cnpj { get; set; }
	public DateTimeOffset Date { get; set; }
	public double Price { get; set; }
	public string PaymentMethod { get; set; }
	public bool Refused { get; set; }
	public ExtractDetails Details { get; set; }
	public List<Bag> Deposits { get; set; }
	public EBenefitType Benefit { get; set; }
	public EBenefitType BenefitToTransfer { get; set; }
	public string SendingUserName { get; set; }
	public string SendingUserPhoto { get; set; }
	public string ReceivingUserName { get; set; }
	public string ReceivingUserPhoto { get; set; }
	public string Name { get; set; }
	public string UserPhoto { get; set; }
	public string TransferMessage { get; set; }

	/// <summary>
	/// The amount shown on a receipt; the absolute price unless set.
	/// </summary>
	public string Value
	{
		get => value ?? Math.Abs(Price).ToString("C2");
		set => this.value = value;
	}

	public string Title => string.IsNullOrEmpty(Establishment) ? Service : Establishment;
	public string FormattedDate => Date.LocalDateTime.ToString("dd/MM/yyyy");
	public string FormattedTime => Date.LocalDateTime.ToString("HH:mm");
	public string FinalValue => $"{(Price < 0 ? "-" : "+")} {Math.Abs(Price):C2}";
	public Color TransferValueColor => Utils.GetAppColor(Price < 0 ? EAppColor.nMainRed : EAppColor.nLightGreen);
	public bool HasMessage => !string.IsNullOrEmpty(TransferMessage);

	/// <summary>
	/// Which receipt shows this entry: a transfer between the user's own categories, or one
	/// received from / sent to a colleague.
	/// </summary>
	public string ExtractType => Type switch
	{
		"Deposit" => "Deposit",
		"Spend" => "Purchase",
		"Payment" => "Pix",
		"Transfer" when SendingUserName == ReceivingUserName => "Transfer",
		"Transfer" => Price > 0 ? "Received" : "Spent",
		"BalanceRelease" => "Rescue",
		"Savings" or "Withdraw" => Type,
		_ => "Default",
	};
}

/// <summary>
/// The card as CardDisplayView shows it.
/// </summary>
public class CardDetail
{
	public string CardBackground { get; set; }
	public string OwnerName { get; set; }
	public string CardLastDigits { get; set; }
	public string StatusString { get; set; }
	public string Expiration { get; set; }
	public string CompanyLogo { get; set; }
	public string SupplierLogo { get; set; }
	public Color StatusColor => Utils.GetAppColor(StatusString == "Ativo" ? EAppColor.nLightGreen : EAppColor.nMainRed);
}

public class Dependent
{
	public string Name { get; set; }
	public string Relationship { get; set; }
}
