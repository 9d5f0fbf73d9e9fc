/*
 * Represents one team member for display, built directly or copied from a User, and maps the
 * member's status label to a color.
 */
using LanmeLia.Helpers;
using LanmeLia.Helpers.Enums;
using LanmeLia.Models;
using Microsoft.Maui.Graphics;

namespace LanmeLia.Views.Team;

public record TeamMember(string Id, string Name, string Photo, string Status)
{
    public bool ShowSeparator { get; set; } = true;

    /// <summary>
    /// Copies Id, Name, Photo and ActualStatus from the User; a null source throws
    /// NullReferenceException before the record exists.
    /// </summary>
    public TeamMember(User source) : this(source.Id, source.Name, source.Photo, source.ActualStatus)
    {
    }

    public Color StatusColor
    {
        get
        {
            // Same label-to-color table as StatusRatio.StatusColor, so unknown or null labels also
            // end up medium gray.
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
