/*
 * MAUI code-behind for a content view that adds no logic beyond loading its XAML layout.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;

using CommunityToolkit.Mvvm.Messaging;

using LanmeLia.Components;



namespace LanmeLia.Views.ForgotPassword;

public partial class InstructionsSentView : ContentView
{


    public InstructionsSentView()
	{
		// Builds the controls declared in the paired XAML, so named elements are null before this
		// call.
		InitializeComponent();
	}

	

}
