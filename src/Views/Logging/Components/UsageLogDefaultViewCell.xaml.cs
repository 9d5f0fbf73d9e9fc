/*
 * Code-behind for a reusable content view whose layout comes from its XAML markup.
 */
using LanmeLia.Database.Entities;

namespace LanmeLia.Views.Logging.Components;

public partial class UsageLogDefaultViewCell : ContentView
{
    public UsageLogDefaultViewCell()
    {
        // Builds the XAML-declared elements; they don't exist before this call.
        InitializeComponent();
    }
}
