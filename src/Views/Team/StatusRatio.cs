/*
 * Pairs a status label with a percentage and maps that label to a display color by matching it
 * against a fixed set of status strings.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using Microsoft.Maui.Graphics;

namespace LanmeLia.Views.Team;

public record StatusRatio(float Percentage, string Status)
{
    /// <summary>
    /// Unlike the positional members, which are init-only, this flag defaults to true and can be
    /// changed after construction.
    /// </summary>
    public bool ShowSeparator { get; set; } = true;

    public Color StatusColor
    {
        get
        {
            // Matching is exact and case-sensitive; any other label, null included, falls to the
            // medium gray default, the same color as "Sem registro".
            return Status switch
            {
                "Trabalhando" => Utils.GetAppColor(EAppColor.nMainBlue),
                "Sem registro" => Utils.GetAppColor(EAppColor.nMediumGray),
                "Intervalo/Saida" => Colors.Cyan,
                "Atrasado" => Utils.GetAppColor(EAppColor.nMainYellow),
                _ => Utils.GetAppColor(EAppColor.nMediumGray),
            };
        }
    }
}
