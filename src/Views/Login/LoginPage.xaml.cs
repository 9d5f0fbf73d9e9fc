/*
 * Signs in with the e-mail and password fields, and the e-mail starts filled with the last login.
 * On success it clears the password and jumps to the home route; a failure shows its message and
 * stays on the page.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Security;
using LanmeLia.Resources;
using LanmeLia.Views.ForgotPassword;

namespace LanmeLia.Views.Login;

public partial class LoginPage : ContentPage
{
	public LoginPage()
	{
		InitializeComponent();
		emailEntry.Text = Settings.LastUserLogin;
	}

	private async void SignIn_Clicked(object sender, EventArgs e)
	{
		try
		{
			using (LoadingHelper.Loading("Entrando..."))
				await ServiceHelper.GetService<AuthService>().SignInAsync(emailEntry.Text, passwordEntry.Text);
		}
		catch (Exception ex)
		{
			await DisplayAlert(AppResources.Alert, ex.Message, AppResources.Ok);
			return;
		}
		passwordEntry.Text = string.Empty;
		await Shell.Current.GoToAsync("//home");
	}

	/// <summary>
	/// An empty field is passed as "" rather than null.
	/// </summary>
	private async void ForgotPassword_Tapped(object sender, TappedEventArgs e) =>
		await App.GoToAsync(nameof(ForgotPasswordPage), new Dictionary<string, object> { { "email", emailEntry.Text ?? "" } });
}
