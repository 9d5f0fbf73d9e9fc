/*
 * Asks for a password reset for the e-mail given by the "email" query. The page binds to itself; a
 * successful request sets Sent, which also raises AskEmail, now false.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Security;
using LanmeLia.Resources;

namespace LanmeLia.Views.ForgotPassword;

[QueryProperty(nameof(Email), "email")]
public partial class ForgotPasswordPage : ContentPage
{
	string email;
	bool sent;

	public string Email { get => email; set { email = value; OnPropertyChanged(); } }

	public bool Sent { get => sent; set { sent = value; OnPropertyChanged(); OnPropertyChanged(nameof(AskEmail)); } }

	public bool AskEmail => !Sent;

	public ForgotPasswordPage()
	{
		InitializeComponent();
		BindingContext = this;
	}

	private async void Send_Clicked(object sender, EventArgs e)
	{
		// A blank address is refused before any call.
		if (string.IsNullOrWhiteSpace(Email))
		{
			await DisplayAlert(AppResources.Alert, "Informe o seu e-mail.", AppResources.Ok);
			return;
		}
		try
		{
			// Any failure leaves Sent false and shows the exception's message.
			using (LoadingHelper.Loading("Enviando..."))
				await ServiceHelper.GetService<AuthService>().RequestPasswordResetAsync(Email);
			Sent = true;
		}
		catch (Exception ex)
		{
			await DisplayAlert(AppResources.Alert, ex.Message, AppResources.Ok);
		}
	}
}
