using LanmeLia.Components;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls.Xaml;

namespace LanmeLia.Views.Profile;

/// <summary>
/// View präsentačnej komponenty reprezentujúcej jeden položku v zozname možností profilu.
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
