// Stand-in for the app's server: the home page (hours balance and notices of the signed-in user).
using Newtonsoft.Json.Linq;

namespace Backend.Endpoints;

public static class Home
{
    public static void MapHome(this WebApplication app)
    {
        app.MapGet("/api/v1/home", (HttpContext http) => http.Store().Lock(d =>
        {
            var userId = http.UserId();
            var minutes = http.DaysOver(d, userId).Sum(x => (int)x["workedMinutes"] - (int)x["neededMinutes"]);
            var notices = Store.Items(d, "notices").OfUser(userId).Select(n =>
            {
                var copy = (JObject)n.DeepClone();
                copy.Remove("userId");
                return copy;
            });
            return Http.Json(new { balance = new { minutes, text = FormatBalance(minutes) }, notices = new JArray(notices) });
        }));
    }

    /// <summary>Minutes as ±HH:mm, e.g. 330 → "+05:30", -75 → "-01:15".</summary>
    public static string FormatBalance(int minutes) =>
        $"{(minutes < 0 ? "-" : "+")}{Math.Abs(minutes) / 60:00}:{Math.Abs(minutes) % 60:00}";
}
