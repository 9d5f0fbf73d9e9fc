// Stand-in for the app's server: point submission (pending points sent from the phone) and the out-of-area points of the manager's team.
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Backend.Endpoints;

public static class Points
{
    public static void MapPoints(this WebApplication app)
    {
        // Body {date: "yyyy-MM-ddTHH:mm:ss", isEntry}; stores the point, or refuses it with 400.
        app.MapPost("/api/v1/point", async (HttpContext http) =>
        {
            var body = await http.Body();
            var userId = http.UserId();
            if (ReadDate(body["date"]) is not DateTime date)
                return Http.Message("Data do ponto inválida.", 400);
            if (date > DateTime.Now)
                return Http.Message("O ponto não pode ser registrado no futuro.", 400);
            var duplicate = http.Store().Lock(d => Store.Items(d, "points").OfUser(userId).Any(p => ReadDate(p["date"]) == date));
            if (duplicate)
                return Http.Message("Este ponto já foi registrado.", 400);
            var stored = http.Store().Add("points", new JObject
            {
                ["userId"] = userId,
                ["date"] = date.ToString("yyyy-MM-ddTHH:mm:ss"),
                ["type"] = (bool?)body["isEntry"] == true ? "Entrada" : "Saída",
            }, "p");
            return Http.Json(stored);
        });

        // The clock-ins of the signed-in manager's team made outside their area, newest first, with the distance to the area.
        app.MapGet("/api/v1/point/out-of-range", (HttpContext http) => http.Store().Lock(d =>
        {
            var team = Http.TeamOf(d, http.UserId()).ToDictionary(u => (string)u["id"]);
            var points = Store.Items(d, "outOfRangePoints").OfType<JObject>()
                .Where(p => team.ContainsKey((string)p["userId"]))
                .OrderByDescending(p => ReadDate(p["date"]))
                .Select(p =>
                {
                    var user = team[(string)p["userId"]];
                    var area = (JObject)p["area"];
                    var meters = Distance((double)p["latitude"], (double)p["longitude"], (double)area["latitude"], (double)area["longitude"]) - (double)area["radius"];
                    return new
                    {
                        id = (string)p["id"],
                        name = (string)user["name"],
                        photo = (string)user["photo"],
                        teamName = (string)p["teamName"],
                        areaName = (string)area["name"],
                        date = ReadDate(p["date"])?.ToString("yyyy-MM-ddTHH:mm:ss"),
                        latitude = (double)p["latitude"],
                        longitude = (double)p["longitude"],
                        meters = (int)Math.Round(meters),
                    };
                });
            return Http.Json(points.ToList());
        }));
    }

    /// <summary>A "yyyy-MM-ddTHH:mm:ss" date, whether the JSON reader already made it a date or left it a string.</summary>
    static DateTime? ReadDate(JToken token) =>
        token?.Type == JTokenType.Date ? (DateTime)token
        : DateTime.TryParseExact((string)token, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;

    /// <summary>Metres between two coordinates (haversine).</summary>
    public static double Distance(double lat1, double lon1, double lat2, double lon2)
    {
        const double radius = 6371000;
        double Rad(double x) => x * Math.PI / 180;
        var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
        return 2 * radius * Math.Asin(Math.Sqrt(a));
    }
}
