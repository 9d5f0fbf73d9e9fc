// Stand-in for the app's server: a day's detail (hours, punches, check-ins, receipt), the receipt e-mail and new adjustment requests.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Backend.Endpoints;

public static class DayDetail
{
    public static void MapDayDetail(this WebApplication app)
    {
        app.MapGet("/api/v1/point/day/{date}", (HttpContext http, string date) => http.Store().Lock(d =>
        {
            if (!IsDate(date))
                return Http.Message("Data inválida.", 400);
            var userId = http.UserId();
            var day = Store.Items(d, "days").OfUser(userId).FirstOrDefault(x => (string)x["date"] == date);
            var punches = day?["punches"] as JArray ?? new JArray();
            int needed = (int?)day?["neededMinutes"] ?? 0, worked = (int?)day?["workedMinutes"] ?? 0;
            var checkins = Store.Items(d, "checkins").OfUser(userId).Where(c => (string)c["date"] == date)
                .GroupBy(c => (string)c["place"])
                .Select(g => new
                {
                    checkPlaceStr = g.Key,
                    visitDates = string.Join(", ", g.Select(c => (string)c["checkin"])),
                    visitCheckouts = string.Join(", ", g.Select(c => (string)c["checkout"] ?? "--:--")),
                });
            var status = punches.Count == 0 ? "Sem marcações"
                : punches.Count % 2 == 1 ? "Incompleto"
                : worked < needed ? "Horas faltantes"
                : worked > needed ? "Horas extras"
                : "Completo";
            return Http.Json(new
            {
                id = (string)day?["id"],
                date,
                status,
                neededMinutes = needed,
                workedMinutes = worked,
                punches,
                checkins,
                receipt = punches.Count == 0 ? null : Receipt(d, day, userId),
            });
        }));

        app.MapGet("/api/v2/point/day-receiptEmail/{id}", (HttpContext http, string id) => http.Store().Lock(d =>
        {
            var userId = http.UserId();
            var day = Store.Items(d, "days").OfUser(userId).FirstOrDefault(x => (string)x["id"] == id);
            if (day == null)
                return Http.Message("Comprovante não encontrado.", 404);
            var email = (string)http.SignedInUser()["email"];
            if (string.IsNullOrEmpty(email))
                return Http.Json(new { emailSucess = false });
            Store.Items(d, "receiptEmails").Add(new JObject { ["dayId"] = id, ["userId"] = userId, ["email"] = email, ["sentAt"] = DateTime.Now.ToString("s") });
            return Http.Json(new { emailSucess = true });
        }));

        app.MapPost("/api/v1/point/adjustment", async (HttpContext http) =>
        {
            var body = await http.Body();
            var date = (string)body["date"];
            var after = body["after"] as JArray ?? new JArray();
            var abono = body["abono"] as JObject;
            if (!IsDate(date))
                return Http.Message("Informe o dia do ajuste.", 400);
            if (after.Count == 0 && abono == null)
                return Http.Message("Informe as marcações ou o abono do ajuste.", 400);

            var user = http.SignedInUser();
            var day = http.Store().Lock(d => Store.Items(d, "days").OfUser(http.UserId()).FirstOrDefault(x => (string)x["date"] == date)?.DeepClone());
            var attachment = (string)body["attachmentBase64"];
            var item = new JObject
            {
                ["userId"] = (string)user["id"],
                ["userName"] = (string)user["name"],
                ["date"] = date,
                ["type"] = (string)body["type"],
                ["status"] = "Pendente",
                ["reason"] = (string)body["reason"] ?? "",
                ["refusedReason"] = null,
                ["before"] = day?["punches"] ?? new JArray(),
                ["after"] = after,
                ["totalMinutes"] = PairedMinutes(after) + AbonoMinutes(abono, day),
                ["attachmentUrl"] = string.IsNullOrEmpty(attachment) ? null : AbsenceRefundDocuments.UploadUri(http, (string)http.Store().Add("uploads",
                    new JObject { ["userId"] = http.UserId(), ["contentType"] = "image/jpeg", ["fileName"] = "anexo.jpg", ["data"] = attachment }, "up")["id"]),
                ["createdAt"] = DateTime.Now.ToString("s"),
            };
            return Http.Json(http.Store().Add("adjustmentRequests", item, "a"), 201);
        });
    }

    static bool IsDate(string date) => DateTime.TryParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);

    static int Minutes(JToken time) => (int)TimeSpan.Parse((string)time, CultureInfo.InvariantCulture).TotalMinutes;

    /// <summary>Minutes between each entry and the exit after it, the rows taken in order of their date and time.</summary>
    static int PairedMinutes(JArray punches)
    {
        var times = punches.Select(p => (DateTime.TryParse((string)p["date"], CultureInfo.InvariantCulture, out var day) ? (int)(day - DateTime.UnixEpoch).TotalMinutes : 0) + Minutes(p["time"])).Order().ToList();
        var total = 0;
        for (var i = 0; i + 1 < times.Count; i += 2)
            total += times[i + 1] - times[i];
        return total;
    }

    /// <summary>A whole day counts its required minutes, the remaining day what is still missing, a partial one its span.</summary>
    static int AbonoMinutes(JObject abono, JToken day) => (string)abono?["type"] switch
    {
        "WholeDay" => (int?)day?["neededMinutes"] ?? 0,
        "RemainingDay" => Math.Max(0, ((int?)day?["neededMinutes"] ?? 0) - ((int?)day?["workedMinutes"] ?? 0)),
        "PartialDay" => Math.Max(0, Minutes(abono["endTime"]) - Minutes(abono["startTime"])),
        _ => 0,
    };

    /// <summary>The day's receipt: employer and employee registrations, the punches with a record number (NSR) counted over all stored punches, and a hash of the content.</summary>
    static JObject Receipt(JObject d, JToken day, string userId)
    {
        var user = Store.Items(d, "users").FirstOrDefault(u => (string)u["id"] == userId);
        var company = Store.Items(d, "companies").FirstOrDefault(c => (string)c["id"] == (string)user?["companyId"]);
        var registration = Store.Items(d, "companyRegistrations").FirstOrDefault(c => (string)c["companyId"] == (string)company?["id"]);
        var employee = Store.Items(d, "employeeRegistrations").OfUser(userId).FirstOrDefault();
        var nsr = Store.Items(d, "days").TakeWhile(x => x != day).Sum(x => (x["punches"] as JArray)?.Count ?? 0) + 1;
        var date = DateTime.ParseExact((string)day["date"], "yyyy-MM-dd", CultureInfo.InvariantCulture);
        var punches = day["punches"].Select(p => $"{date:dd/MM/yyyy} {(string)p["time"]} ({(string)p["type"]})").ToList();
        var content = $"{registration?["document"]}|{employee?["document"]}|{nsr}|{string.Join("|", punches)}";
        return JObject.FromObject(new
        {
            header = "Comprovante de Registro de Ponto do Trabalhador",
            employer = new { name = (string)company?["name"], document = (string)registration?["document"], address = (string)registration?["address"] },
            inpi = (string)registration?["inpi"],
            nsr = nsr.ToString("D9"),
            punches,
            employee = new { name = (string)user?["name"], document = (string)employee?["document"] },
            hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(content))).ToLowerInvariant(),
        });
    }
}
