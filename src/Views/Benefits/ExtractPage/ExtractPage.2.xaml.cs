using LanmeLia.Views.Benefits.Components;
using Microsoft.Maui.Controls;

namespace LanmeLia.Views.Benefits.ExtractPage;

public partial class ExtractPage
{
    private DataTemplate CreateExtractItemTemplate()
    {
        // The factory runs once per created cell, so each row subscribes separately.
        return new DataTemplate(() =>
        {
            var cell = new BenefitExtractViewCell();
            cell.Tapped += ExtractItem_Tapped;
            return cell;
        });
    }
}
