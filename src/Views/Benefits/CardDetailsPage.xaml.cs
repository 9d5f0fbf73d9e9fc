using CardLib;
using CardLib.MVVM.ViewModel;
using CardLib.MVVM.ViewModel.CardView;
using PelbeTecBusiness.Constants;
using PelbeTecBusiness.Enums;
using PelbeTecBusiness.ViewModel.MasterViewModel;
using Microsoft.Maui.Controls.Shapes;


namespace LanmeLia.Views.Benefits;


public partial class CardDetailsPage : ContentPage, IQueryAttributable { }
