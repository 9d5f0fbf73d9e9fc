using LanmeLia.Components;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls.Xaml;

namespace LanmeLia.Views.Profile;

/// <summary>
/// The view of one entry in the profile's list of options.
/// </summary>
public partial class ProfileListItemView : ContentView
{
    public ProfileListItemView()
    {
        // Builds the XAML grid; its compiled bindings expect a GeneralMenuOption as the binding
        // context.
        InitializeComponent();
    }
}
