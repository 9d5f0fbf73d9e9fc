/*
 * Compiled XAML cell that builds its view in the constructor and re-raises each call of its tap
 * handler through the public Tapped event.
 */
using System;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace LanmeLia.Views.SyncPoints
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SyncPointListCell
    {
        public event EventHandler Tapped;

        public SyncPointListCell()
        {
            InitializeComponent();
        }

        private void IconButton_Tapped(object sender, EventArgs e)
        {
            // Passes on the original sender rather than this cell; when nothing is subscribed, the
            // call does nothing.
            Tapped?.Invoke(sender, e);
        }
    }
}
