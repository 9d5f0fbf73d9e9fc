// Stand-in for the app's server: shared helpers (token check, signed-in user, JSON in and out with Newtonsoft).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Backend;

public static class Http
{
    static readonly JsonSerializerSettings settings = new() { ContractResolver = new CamelCasePropertyNamesContractResolver() };
    static readonly string[] open = { "/api/v1/auth/login", "/api/v1/auth/forgot-password" };

    /// <summary>Every route under /api/ and /v1/ needs "Authorization: Bearer &lt;token&gt;" from sign-in, except the open ones.</summary>
    public static void UseTokenAuth(this WebApplication app) => app.Use(async (http, next) =>
    {
        var path = http.Request.Path.Value?.TrimEnd('/') ?? "";
        var guarded = path.StartsWith("/api/", StringComparison.OrdinalIgnoreCase) || path.StartsWith("/v1/", StringComparison.OrdinalIgnoreCase);
        if (guarded && !open.Contains(path, StringComparer.OrdinalIgnoreCase))
        {
            var header = http.Request.Headers.Authorization.ToString();
            var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header[7..].Trim() : null;
            var userId = http.RequestServices.GetRequiredService<Store>().UserIdForToken(token);
            if (userId == null)
            {
                await Json(new { message = "Não autorizado" }, 401).ExecuteAsync(http);
                return;
            }
            http.Items["userId"] = userId;
        }
        await next(http);
    });

    public static Store Store(this HttpContext http) => http.RequestServices.GetRequiredService<Store>();

    public static string UserId(this HttpContext http) => http.Items["userId"] as string;

    /// <summary>A copy of the signed-in user's stored record (with password).</summary>
    public static JObject SignedInUser(this HttpContext http) => http.Store().Find("users", http.UserId());

    /// <summary>The request body as a JObject (empty if there is none or it is not a JSON object).</summary>
    public static async Task<JObject> Body(this HttpContext http)
    {
        using var reader = new StreamReader(http.Request.Body);
        var text = await reader.ReadToEndAsync();
        try { return JToken.Parse(text) as JObject ?? new JObject(); }
        catch (JsonException) { return new JObject(); }
    }

    /// <summary>The property <paramref name="name"/> of a request body, whatever its case (the app sends some bodies PascalCase).</summary>
    public static JToken Field(this JObject body, string name) => body.GetValue(name, StringComparison.OrdinalIgnoreCase);

    public static IResult Json(object value, int status = 200) =>
        Results.Content(JsonConvert.SerializeObject(value, settings), "application/json; charset=utf-8", null, status);

    public static IResult Message(string message, int status) => Json(new { message }, status);

    /// <summary>All items of a collection whose userId is <paramref name="userId"/> (call inside Lock).</summary>
    public static IEnumerable<JObject> OfUser(this JArray items, string userId) =>
        items.OfType<JObject>().Where(x => (string)x["userId"] == userId);

    /// <summary>Removes the notices that point at <paramref name="targetId"/>: what they tell of has been answered or reopened.</summary>
    public static void DropNotices(this HttpContext http, string targetId) => http.Store().Lock(d =>
        Backend.Store.Items(d, "notices").Where(n => (string)n["targetId"] == targetId).ToList().ForEach(n => n.Remove()));

    /// <summary>The user's days that are over: today's is still in progress and counts in no balance, absence or occurrence (call inside Lock).</summary>
    public static IEnumerable<JObject> DaysOver(this HttpContext http, JObject doc, string userId) =>
        Backend.Store.Items(doc, "days").OfUser(userId).Where(x => (string)x["date"] != http.Store().Today);

    /// <summary>The users whose manager is <paramref name="managerId"/>, by name (call inside Lock).</summary>
    public static IEnumerable<JObject> TeamOf(JObject doc, string managerId) =>
        Backend.Store.Items(doc, "users").OfType<JObject>().Where(u => (string)u["managerId"] == managerId).OrderBy(u => (string)u["name"]);

    /// <summary>A copy of the user <paramref name="id"/> if the signed-in user is that user or their manager (what they may see), else null.</summary>
    public static JObject VisibleUser(this HttpContext http, string id)
    {
        var user = http.Store().Find("users", id);
        return user != null && ((string)user["id"] == http.UserId() || (string)user["managerId"] == http.UserId()) ? user : null;
    }
}
