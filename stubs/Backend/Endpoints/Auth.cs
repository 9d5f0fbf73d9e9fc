// Stand-in for the app's server: sign-in, forgot password and the signed-in user.
using Newtonsoft.Json.Linq;

namespace Backend.Endpoints;

public static class Auth
{
    public static void MapAuth(this WebApplication app)
    {
        app.MapPost("/api/v1/auth/login", async (HttpContext http) =>
        {
            var body = await http.Body();
            var email = ((string)body["email"])?.Trim() ?? "";
            var password = (string)body["password"] ?? "";
            var store = http.Store();
            var user = store.Lock(d => Store.Items(d, "users").OfType<JObject>().FirstOrDefault(u =>
                email != "" && password != "" &&
                string.Equals((string)u["email"], email, StringComparison.OrdinalIgnoreCase) && (string)u["password"] == password));
            if (user == null) return Http.Message("E-mail ou senha inválidos", 401);
            var token = store.IssueToken((string)user["id"]);
            return Http.Json(new { token, tokenType = "Bearer", user = Public(store, (string)user["id"]) });
        });

        app.MapPost("/api/v1/auth/forgot-password", async (HttpContext http) =>
        {
            var email = ((string)(await http.Body())["email"])?.Trim() ?? "";
            var known = http.Store().Lock(d =>
            {
                var found = Store.Items(d, "users").Any(u => email != "" && string.Equals((string)u["email"], email, StringComparison.OrdinalIgnoreCase));
                if (found) Store.Items(d, "passwordResets").Add(new JObject { ["email"] = email, ["date"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") });
                return found;
            });
            return known ? Http.Message($"Enviamos as instruções para {email}", 200) : Http.Message("E-mail não encontrado", 404);
        });
    }

    /// <summary>The user as the app sees it: no password, with companyName and profile.benefits (the user's bags).</summary>
    public static JObject Public(Store store, string userId) => store.Lock(d =>
    {
        var user = (JObject)Store.Items(d, "users").FirstOrDefault(u => (string)u["id"] == userId)?.DeepClone();
        if (user == null) return null;
        user.Remove("password");
        var company = Store.Items(d, "companies").FirstOrDefault(c => (string)c["id"] == (string)user["companyId"]);
        user["companyName"] = (string)company?["name"] ?? "";
        user["profile"] = new JObject { ["benefits"] = new JArray(Store.Items(d, "bags").OfUser(userId).Select(b => b.DeepClone())) };
        return user;
    });
}
