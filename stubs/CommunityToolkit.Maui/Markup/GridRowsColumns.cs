// Stands in for CommunityToolkit.Maui.Markup: shorthand for grid lengths and column definitions.
namespace CommunityToolkit.Maui.Markup;

public static class GridRowsColumns
{
    public static GridLength Auto => GridLength.Auto;

    public static GridLength Star => GridLength.Star;

    public static class Columns
    {
        /// <summary>One column per width, in order.</summary>
        public static ColumnDefinitionCollection Define(params GridLength[] widths)
        {
            ArgumentNullException.ThrowIfNull(widths);
            return new ColumnDefinitionCollection(widths.Select(w => new ColumnDefinition(w)).ToArray());
        }
    }
}
