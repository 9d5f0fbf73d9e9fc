using System.ComponentModel;

namespace LanmeLia.Helpers.Enums;

/// <summary>
/// The app palette; each member is the key of the same name in Resources/Styles/Colors.xaml.
/// </summary>
public enum EAppColor
{
	nMainBlue,
	nMainRed,
	nLightGreen,
	nMainYellow,
	nMediumGray,
	nMediumGray40,
}

/// <summary>
/// The outcome of sending a clock-in to the server, as written to the usage log.
/// </summary>
public enum ELogPointStatus
{
	[Description("Enviado")]
	Sucess,
	[Description("Recusado pelo servidor")]
	BadRequest,
	[Description("Erro de conexão")]
	ConnectionError,
	[Description("Pendente")]
	Pending,
}

public enum EModuleType
{
	LanmeLia,
	PelbeTecBeneflex,
	Both,
}

public enum EAppCameraType
{
	Toolkit,
	Native,
}

public enum ECompanyLocale
{
	Brazil = 0,
	Portugal = 1,
}
