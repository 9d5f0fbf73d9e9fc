// Stand-in for the app's server: the manager's team (today's status), a member's profile overview,
// and the adjustment requests (team and user lists, detail, approval and refusal).
using Newtonsoft.Json.Linq;

namespace Backend.Endpoints;

public static class TeamRequests
{
    /// <summary>Shifts start at 08:00; a first clock-in after 08:10 counts as late.</summary>
    const string LateAfter = "08:10";

    public static void MapTeamRequests(this WebApplication app)
    {
        app.MapGet("/api/v1/user/myTeam", (HttpContext http, int? pageQtd, int? pageNumber) => http.Store().Lock(d =>
        {
            var qtd = Math.Max(pageQtd ?? 999, 1);
            var number = Math.Max(pageNumber ?? 1, 1);
            var team = Http.TeamOf(d, http.UserId()).ToList();
            var today = http.Store().Today;
            var users = team.Skip((number - 1) * qtd).Take(qtd).Select(u => new JObject
            {
                ["id"] = u["id"],
                ["name"] = u["name"],
                ["photo"] = u["photo"],
                ["actualStatus"] = Status(Store.Items(d, "days").OfUser((string)u["id"]).FirstOrDefault(x => (string)x["date"] == today)?["punches"].OfType<JObject>().ToList() ?? new()),
            });
            return Http.Json(new { users = new JArray(users), totalEmployee = team.Count, total = team.Count, totalPages = (team.Count + qtd - 1) / qtd });
        }));

        app.MapGet("/api/v1/user/{id}/profile", (HttpContext http, string id) => http.Store().Lock(d =>
        {
            var user = http.VisibleUser(id);
            if (user == null) return Http.Message("Perfil não encontrado", 404);
            var days = http.DaysOver(d, id).OrderByDescending(x => (string)x["date"]).ToList();
            var minutes = days.Sum(x => (int)x["workedMinutes"] - (int)x["neededMinutes"]);
            var absences = days.Where(x => (int)x["neededMinutes"] > 0 && !x["punches"].Any()).ToList();
            var occurrences = days.Where(x => x["punches"].Any() && (int)x["workedMinutes"] < (int)x["neededMinutes"]).ToList();
            var company = Store.Items(d, "companies").FirstOrDefault(c => (string)c["id"] == (string)user["companyId"]);
            return Http.Json(new
            {
                id,
                name = (string)user["name"],
                photo = (string)user["photo"],
                email = (string)user["email"],
                companyName = (string)company?["name"] ?? "",
                overviewData = new
                {
                    balanceMinutes = minutes,
                    balanceString = Home.FormatBalance(minutes),
                    absences = absences.Count,
                    occurrences = occurrences.Count,
                    requests = Store.Items(d, "adjustmentRequests").OfUser(id).Count(),
                    lastAbsenceDate = (string)absences.FirstOrDefault()?["date"],
                    lastOccurrenceDate = (string)occurrences.FirstOrDefault()?["date"],
                },
            });
        }));

        app.MapGet("/api/v1/adjustment-request/team", (HttpContext http) => http.Store().Lock(d =>
        {
            var ids = Http.TeamOf(d, http.UserId()).Select(u => (string)u["id"]).ToHashSet();
            return Http.Json(Rows(d, r => ids.Contains((string)r["userId"])));
        }));

        app.MapGet("/api/v1/adjustment-request/user/{userId}", (HttpContext http, string userId) => http.Store().Lock(d =>
            http.VisibleUser(userId) == null
                ? Http.Message("Perfil não encontrado", 404)
                : Http.Json(Rows(d, r => (string)r["userId"] == userId))));

        app.MapGet("/api/v1/adjustment-request/{id}", (HttpContext http, string id) => http.Store().Lock(d =>
        {
            var request = Find(d, id);
            var user = request == null ? null : http.VisibleUser((string)request["userId"]);
            return user == null ? Http.Message("Solicitação não encontrada", 404) : Http.Json(Detail(request, user));
        }));

        app.MapPut("/api/v1/adjustment-request/{id}/approve", async (HttpContext http, string id) =>
            Answer(http, id, "Aprovado", null, (bool?)(await http.Body())["notifyByEmail"] ?? false));

        app.MapPut("/api/v1/adjustment-request/{id}/refuse", async (HttpContext http, string id) =>
        {
            var body = await http.Body();
            var reason = ((string)body["reason"])?.Trim();
            if (string.IsNullOrEmpty(reason)) return Http.Message("Informe o motivo da recusa", 400);
            return Answer(http, id, "Recusado", reason, (bool?)body["notifyByEmail"] ?? false);
        });
    }

    static JObject Find(JObject d, string id) =>
        Store.Items(d, "adjustmentRequests").OfType<JObject>().FirstOrDefault(r => (string)r["id"] == id);

    /// <summary>No clock-in today: no record; last one an exit: break or gone; first entry after <see cref="LateAfter"/>: late.</summary>
    static string Status(List<JObject> punches)
    {
        if (punches.Count == 0) return "Sem registro";
        var ordered = punches.OrderBy(p => (string)p["time"]).ToList();
        if ((string)ordered.Last()["type"] != "Entrada") return "Intervalo/Saida";
        return string.CompareOrdinal((string)ordered.First()["time"], LateAfter) > 0 ? "Atrasado" : "Trabalhando";
    }

    /// <summary>List rows, newest day first, with the names the app's RequestData reads.</summary>
    static JArray Rows(JObject d, Func<JObject, bool> filter) => new(Store.Items(d, "adjustmentRequests").OfType<JObject>()
        .Where(filter).OrderByDescending(r => (string)r["date"]).ThenByDescending(r => (string)r["createdAt"]).Select(r =>
        {
            var user = Store.Items(d, "users").FirstOrDefault(u => (string)u["id"] == (string)r["userId"]);
            var date = DateTime.Parse((string)r["date"]);
            return new JObject
            {
                ["id"] = r["id"],
                ["userId"] = r["userId"],
                ["userName"] = (string)user?["name"] ?? (string)r["userName"],
                ["userPhoto"] = (string)user?["photo"] ?? "",
                ["pointReferenceDate"] = date.ToString("dd/MM/yyyy"),
                ["userPointAdjustmentTypeStr"] = r["type"],
                ["userPointAdjustmentStatusStr"] = r["status"],
                ["startDate"] = r["date"],
                ["endDate"] = r["date"],
                ["reason"] = r["reason"],
            };
        }));

    static JObject Detail(JObject r, JObject user) => new()
    {
        ["id"] = r["id"],
        ["userId"] = r["userId"],
        ["name"] = user["name"],
        ["photo"] = user["photo"],
        ["statusType"] = r["type"],
        ["dateTimeSolicitation"] = r["date"],
        ["totalSolicited"] = Hours((int?)r["totalMinutes"] ?? 0),
        ["reason"] = r["reason"],
        ["combinedOldDates"] = Combine(r["before"]),
        ["combinedNewDates"] = Combine(r["after"]),
        ["imageUri"] = r["attachmentUrl"],
        ["userPointAdjustmentStatusStr"] = r["status"],
        ["disapprovedReason"] = r["refusedReason"],
    };

    static string Hours(int minutes) => $"{minutes / 60:00}:{minutes % 60:00}";

    /// <summary>Clock-ins in order of date and time paired as rows "1º | entry | exit"; an exit without an entry gets a row of its own.</summary>
    static JArray Combine(JToken punches)
    {
        var rows = new JArray();
        JObject open = null;
        foreach (var p in (punches as JArray ?? new JArray()).OrderBy(p => (string)p["date"]).ThenBy(p => (string)p["time"]))
        {
            if ((string)p["type"] == "Entrada" || open == null)
            {
                open = new JObject { ["index"] = $"{rows.Count + 1}º", ["entry"] = "", ["exit"] = "" };
                rows.Add(open);
            }
            if ((string)p["type"] == "Entrada") open["entry"] = p["time"];
            else { open["exit"] = p["time"]; open = null; }
        }
        return rows;
    }

    /// <summary>The requester's manager answers a pending request; the new status is stored.</summary>
    static IResult Answer(HttpContext http, string id, string status, string reason, bool notifyByEmail) => http.Store().Lock(d =>
    {
        var request = Find(d, id);
        var user = request == null ? null : http.VisibleUser((string)request["userId"]);
        if (user == null) return Http.Message("Solicitação não encontrada", 404);
        if ((string)user["managerId"] != http.UserId()) return Http.Message("Só o gestor do colaborador pode responder a solicitação", 403);
        if ((string)request["status"] != "Pendente") return Http.Message("A solicitação já foi respondida", 409);
        request["status"] = status;
        request["refusedReason"] = reason;
        request["notifyByEmail"] = notifyByEmail;
        request["answeredAt"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        http.DropNotices(id);
        return Http.Json(Detail(request, user));
    });
}
