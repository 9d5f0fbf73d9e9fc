/*
 * Checks settings persistence and a few shared controls outside any app flow, using the phone
 * fixture. The settings tests read and write Preferences directly on the test thread. The control
 * tests build views through Phone.Run so they are created on the phone's thread, then drive them
 * through Screen and answers queued in Phone.Answers. The dropdown test pushes its page onto the
 * Shell and pops it at the end, so later tests start from the same navigation stack.
 */
using LanmeLia.Components;
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using PhoneStandIn;

namespace LanmeLia.Tests;

public class CoreTests : IClassFixture<PhoneFixture>
{
	[Fact]
	public void Settings_store_enum_names_and_fall_back_to_defaults()
	{
		Settings.ModuleType = EModuleType.PelbeTecBeneflex;
		// The enum is stored by its name, so the raw preference reads back as that text rather
		// than a number.
		Assert.Equal("PelbeTecBeneflex", Preferences.Default.Get("module_type", ""));

		// With the key removed the getter has nothing stored and returns its default; the camera
		// type, not set here, is asserted at its default as well.
		Preferences.Default.Remove("module_type");
		Assert.Equal(EModuleType.LanmeLia, Settings.ModuleType);
		Assert.Equal(EAppCameraType.Toolkit, Settings.AppCameraType);
	}

	[Fact]
	public void Settings_clear_keeps_only_what_must_outlive_a_reset()
	{
		// Saved before Clear and written back in finally, so any later test sharing these settings
		// sees the API address from before, even if an assertion here fails.
		var api = Settings.DisplayUrlApi;
		try
		{
			Settings.FirstRun = false;
			Settings.AcceptedTermsOfUse = true;
			Settings.EnableGlobalLogs = true;
			Settings.LastUserLogin = "ana@lanmelia.test";
			WhiteLabelSettings.WhiteLabel = "Outra";
			EnvironmentSettings.CurrentEnvironment = new("Staging", "http://127.0.0.1:9/api/");
			Settings.DisplayUserToken = "token";
			Settings.ModuleType = EModuleType.Both;

			// Clear is the only call between the writes above and the checks below, so each
			// assertion shows whether Clear keeps or resets that value.
			Settings.Clear();

			Assert.False(Settings.FirstRun);
			Assert.True(Settings.AcceptedTermsOfUse);
			Assert.True(Settings.EnableGlobalLogs);
			Assert.Equal("ana@lanmelia.test", Settings.LastUserLogin);
			Assert.Equal("Outra", WhiteLabelSettings.WhiteLabel);
			Assert.Equal(new EnvironmentSettings.ServerEnvironment("Staging", "http://127.0.0.1:9/api/"), EnvironmentSettings.CurrentEnvironment);
			Assert.Equal("", Settings.DisplayUserToken);
			Assert.Equal(EModuleType.LanmeLia, Settings.ModuleType);
		}
		finally
		{
			Settings.DisplayUrlApi = api;
		}
	}

	[Fact]
	public void Dropdown_lists_enum_descriptions_and_reports_the_index_with_the_skipped_first()
	{
		// Without SkipFirst all four descriptions of the enum are listed.
		var values = Phone.Run(() => new PelbeTecDropdown { DropdownEnum = typeof(ELogPointStatus) }.DropdownValues);
		Assert.Equal(new[] { "Enviado", "Recusado pelo servidor", "Erro de conexão", "Pendente" }, values);

		var dropdown = Phone.Run(() => new PelbeTecDropdown { Title = "Situação", SkipFirst = true, DropdownEnum = typeof(ELogPointStatus) });
		// SkipFirst hides the first description, leaving three entries.
		Assert.Equal(3, dropdown.DropdownValues.Length);

		// Indexes count from the full list, skipped entry included: index 1 is the first visible
		// entry, and the out-of-range 9 leaves the selection at 1.
		Phone.Run(() => dropdown.SelectItem(1));
		Assert.Equal("Recusado pelo servidor", dropdown.SelectedItem);
		Phone.Run(() => dropdown.SelectItem(9));
		Assert.Equal(1, dropdown.SelectedIndex);
		Assert.Equal("Recusado pelo servidor", dropdown.SelectedItem);

		(int index, string text) chosen = default;
		dropdown.DropdownChanged += (index, text) => chosen = (index, text);
		var page = Phone.Run(() => new ContentPage { Content = dropdown });
		Phone.Run(() => Shell.Current.Navigation.PushAsync(page));
		Phone.WaitIdle();
		// The sheet's answer is queued before the tap that opens it; picking the last entry
		// reports index 3, again counted with the skipped first.
		Phone.Answers.Enqueue("Pendente");
		Screen.Tap("Situação");
		Assert.Equal((3, "Pendente"), chosen);
		Assert.Equal(3, dropdown.SelectedIndex);

		// Cancelling the sheet leaves the selection and still ends the focus.
		int unfocused = 0;
		dropdown.Unfocused += (s, e) => unfocused++;
		Phone.Answers.Enqueue("Cancelar");
		Screen.Tap("Situação");
		Assert.Equal((1, 3), (unfocused, dropdown.SelectedIndex));
		// Popped so the next test finds the Shell stack as it was before.
		Phone.Run(() => Shell.Current.Navigation.PopAsync());
		Phone.WaitIdle();
	}

	[Fact]
	public void Time_picker_outline_takes_the_focused_color_while_its_field_has_focus()
	{
		Phone.Run(() =>
		{
			var picker = new PelbeTecTimePicker();
			// Cast to IView so the test can set IsFocused itself and watch the outline follow it.
			var field = (IView)picker.GetVisualTreeDescendants().OfType<TimePicker>().Single();
			var outline = picker.GetVisualTreeDescendants().OfType<Border>().Single();
			field.IsFocused = true;
			Assert.Equal(picker.FocusedColor, ((SolidColorBrush)outline.Stroke).Color);
			field.IsFocused = false;
			Assert.Equal(picker.UnfocusedColor, ((SolidColorBrush)outline.Stroke).Color);
		});
	}

	[Fact]
	public void Navigation_bar_takes_a_handler_before_it_is_under_a_page()
	{
		var bar = Phone.Run(() => new PelbeTecNavigationBar { Title = "Equipe" });
		// Attached to the phone host with no page around it, the bar must still receive a handler.
		Phone.Run(() => PhoneHost.Attach(bar));
		Assert.NotNull(bar.Handler);
	}

	[Theory]
	[InlineData(PelbeTecNavigationBar.EActionType.None, "")]
	[InlineData(PelbeTecNavigationBar.EActionType.Info, "nav_help")]
	[InlineData(PelbeTecNavigationBar.EActionType.Filter, "nav_filter")]
	[InlineData(PelbeTecNavigationBar.EActionType.Custom, "custom_icon")]
	public void Navigation_bar_resolves_the_icon_of_its_action_type(PelbeTecNavigationBar.EActionType type, string icon)
	{
		// Custom returns the ActionIcon it is given; the other types ignore it, with None giving
		// an empty icon and Info and Filter fixed names.
		var resolved = Phone.Run(() => new PelbeTecNavigationBar { ActionIcon = "custom_icon", ActionType = type }.ResolvedIcon);
		Assert.Equal(icon, resolved);
	}
}
