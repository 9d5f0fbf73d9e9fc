using System.ComponentModel;
using LanmeLia.Views.AdjustmentAbonoRequest;
using LanmeLia.Views.AdjustmentRequest;

namespace LanmeLia.Models.AdjustmentRequest;

/// <summary>
/// The reason of an adjusted clock record; the request as a whole is Sporadic or Abono.
/// </summary>
public enum AdjustmentRequestType
{
	[Description("Esqueci de marcar")]
	Forgot,
	[Description("Problema no aparelho")]
	DeviceProblem,
	[Description("Sem conexão")]
	NoConnection,
	[Description("Trabalho externo")]
	ExternalWork,
	[Description("Consulta médica")]
	MedicalAppointment,
	[Description("Marcação incorreta")]
	WrongRegister,
	[Description("Outro motivo")]
	Other,
	[Description("Ponto por exceção")]
	Sporadic,
	[Description("Abono")]
	Abono,
}

public enum SporadicExceptionReasons
{
	[Description("Viagem a trabalho")]
	BusinessTrip,
	[Description("Curso ou treinamento")]
	Training,
	[Description("Reunião externa")]
	ExternalMeeting,
	[Description("Plantão")]
	OnCall,
	[Description("Home office")]
	HomeOffice,
	[Description("Evento da empresa")]
	CompanyEvent,
	[Description("Atendimento a cliente")]
	CustomerService,
	[Description("Outro")]
	Other,
}

public record AbonoInfo(AdjusmentAbonoType AbonoType, TimeSpan StartTime, TimeSpan EndTime);

/// <summary>
/// What the adjustment page hands to its IAdjustmentSource to send.
/// </summary>
public class AdjustmentRequest
{
	public object UserTime { get; set; }
	public DayDetail DayDetail { get; set; }
	public IList<DraggableAdjustmentPoint> Data { get; set; }
	public AbonoInfo AbonoInfo { get; set; }
	public string AttachmentBase64 { get; set; }
	public AdjustmentRequestType Type { get; set; }
}
