using System.Globalization;

namespace LanmeLia.Views.Benefits.ExtractPage;

/// <summary>
/// A group title for the timeline: the summary key "count_days_sum" reads as a sentence, a
/// dd/MM/yyyy day as "Hoje", "Ontem" or the day with its weekday.
/// </summary>
public class DateToTimeLineConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var title = value as string ?? string.Empty;
        var parts = title.Split('_');
        if (parts.Length == 3 && double.TryParse(parts[2], out var sum))
            return $"{parts[0]} lançamentos em {parts[1]} dias · Total {sum:C2}";
        if (!DateTime.TryParseExact(title, "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
            return title;
        if (day == DateTime.Today)
            return "Hoje";
        if (day == DateTime.Today.AddDays(-1))
            return "Ontem";
        return day.ToString("dddd, dd/MM/yyyy", new CultureInfo("pt-BR"));
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
