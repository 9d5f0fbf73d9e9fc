using Microsoft.Maui.Controls.Shapes;


namespace LanmeLia.Views.Benefits;


public partial class CardDetailsPage : ContentPage, IQueryAttributable { }
