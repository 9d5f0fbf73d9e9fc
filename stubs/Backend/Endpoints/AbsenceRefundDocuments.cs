// Stand-in for the app's server: uploads, sporadic categories, absence requests, refunds and document signature invites.
using System.Globalization;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Backend.Endpoints;

public static class AbsenceRefundDocuments
{
    static readonly string[] refundStatuses = { "Pendente", "Aprovado", "Recusado", "Pago" };

    public static void MapAbsenceRefundDocuments(this WebApplication app)
    {
        // Uploads: the bytes are stored; the returned URI serves them back (open, like a file link).
        app.MapPost("/api/v1/upload", async (HttpContext http) =>
        {
            var body = await http.Body();
            byte[] bytes;
            try { bytes = Convert.FromBase64String((string)body["data"] ?? ""); }
            catch (FormatException) { return Http.Message("Arquivo inválido", 400); }
            if (bytes.Length == 0) return Http.Message("Arquivo vazio", 400);
            var stored = http.Store().Add("uploads", new JObject
            {
                ["userId"] = http.UserId(),
                ["type"] = (string)body["type"],
                ["contentType"] = (string)body["contentType"] ?? "application/octet-stream",
                ["fileName"] = (string)body["contentType"] switch { "application/pdf" => "anexo.pdf", "image/jpeg" => "anexo.jpg", _ => "anexo" },
                ["data"] = Convert.ToBase64String(bytes),
            }, "up");
            return Http.Json(new { uri = UploadUri(http, (string)stored["id"]) });
        });

        app.MapGet("/uploads/{id}/{name?}", (HttpContext http, string id) =>
        {
            var upload = http.Store().Find("uploads", id);
            return upload == null
                ? Http.Message("Arquivo não encontrado", 404)
                : Results.Bytes(Convert.FromBase64String((string)upload["data"]), (string)upload["contentType"]);
        });

        app.MapGet("/api/v1/point/sporadic-categories", (HttpContext http) => http.Store().Lock(d =>
        {
            var companyId = (string)http.SignedInUser()["companyId"];
            return Http.Json(new JArray(Store.Items(d, "sporadicCategories").OfType<JObject>()
                .Where(c => (string)c["companyId"] == companyId)
                .Select(c => new JObject { ["id"] = c["id"], ["description"] = c["description"] })));
        }));

        // Absence requests sit outside /api/, as the app calls them; the app sends PascalCase names.
        app.MapPost("/v1/absence/request", async (HttpContext http) =>
        {
            var body = await http.Body();
            var user = http.SignedInUser();
            var type = body.Field("userVacationType")?.Type == JTokenType.Integer ? (int)body.Field("userVacationType") : 0;
            var init = body.Field("initDate")?.Type == JTokenType.Date ? ((DateTime)body.Field("initDate")).Date : (DateTime?)null;
            var end = body.Field("endDate")?.Type == JTokenType.Date ? ((DateTime)body.Field("endDate")).Date : (DateTime?)null;
            if (type <= 0) return Http.Message("Tipo de afastamento não informado.", 400);
            if (init == null || end == null) return Http.Message("Informe o período.", 400);
            if (init > end) return Http.Message("Data de início não pode ser posterior à data final.", 400);
            var categoryId = (string)body.Field("sporadicCategoryId");
            if ((bool?)user["permissions"]?["useSporadic"] == true &&
                !http.Store().Items("sporadicCategories").Any(c => (string)c["id"] == categoryId && (string)c["companyId"] == (string)user["companyId"]))
                return Http.Message("Categoria do ponto por exceção inválida.", 400);
            var stored = http.Store().Add("absenceRequests", new JObject
            {
                ["userId"] = user["id"],
                ["userName"] = user["name"],
                ["type"] = type,
                ["initDate"] = init.Value.ToString("yyyy-MM-dd"),
                ["endDate"] = end.Value.ToString("yyyy-MM-dd"),
                ["days"] = (end.Value - init.Value).Days + 1,
                ["notes"] = (string)body.Field("requestNotes") ?? "",
                ["imageUri"] = (string)body.Field("imageUri") ?? "",
                ["fromWhere"] = body.Field("fromWhere"),
                ["sporadicCategoryId"] = categoryId,
                ["status"] = "Pendente",
                ["createdAt"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
            }, "ab");
            return Http.Json(stored, 201);
        });

        app.MapGet("/api/v1/refund/{id}", (HttpContext http, string id) =>
        {
            var refund = http.Store().Find("refunds", id);
            if (refund == null || http.VisibleUser((string)refund["userId"]) == null) return Http.Message("Reembolso não encontrado", 404);
            return Http.Json(RefundView(http, refund));
        });

        app.MapPut("/api/v1/refund/{id}/reopen", (HttpContext http, string id) => ChangeRefund(http, id, refund =>
        {
            if ((string)refund["userId"] != http.UserId()) return "Só quem pediu o reembolso pode reabri-lo.";
            if ((string)refund["status"] != "Recusado") return "Só um reembolso recusado pode ser reaberto.";
            refund["status"] = "Pendente";
            refund["deniedReason"] = null;
            http.DropNotices(id);
            return null;
        }));

        app.MapPut("/api/v1/refund/{id}/status", async (HttpContext http, string id) =>
        {
            var body = await http.Body();
            var status = (string)body["status"];
            var reason = ((string)body["deniedReason"])?.Trim();
            return ChangeRefund(http, id, refund =>
            {
                var owner = http.Store().Find("users", (string)refund["userId"]);
                if ((string)owner?["managerId"] != http.UserId()) return "Só o gestor de quem pediu pode alterar o status.";
                if ((string)refund["status"] == "Pago") return "Este reembolso já foi pago.";
                if (!refundStatuses.Contains(status)) return "Status inválido.";
                if (status == "Recusado" && string.IsNullOrEmpty(reason)) return "Informe o motivo da recusa.";
                refund["status"] = status;
                refund["deniedReason"] = status == "Recusado" ? reason : null;
                refund["notifyUser"] = (bool?)body["notifyUser"] ?? false;
                if (status == "Pago")
                    refund["receiptUploadId"] = http.Store().Add("uploads", new JObject
                    {
                        ["userId"] = refund["userId"],
                        ["type"] = "Receipt",
                        ["contentType"] = "text/plain; charset=utf-8",
                        ["fileName"] = "comprovante.txt",
                        ["data"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(
                            $"Comprovante de reembolso {refund["id"]}\nSolicitante: {owner["name"]}\nValor: {Money((decimal)refund["value"])}\nPago em: {DateTime.Now:dd/MM/yyyy HH:mm}\n")),
                    }, "up")["id"];
                http.DropNotices(id);
                if ((bool)refund["notifyUser"])
                    http.Store().Add("notices", new JObject
                    {
                        ["userId"] = refund["userId"], ["icon"] = "ic_refund.png", ["title"] = $"Reembolso {status.ToLowerInvariant()}",
                        ["description"] = $"Seu reembolso de {Money((decimal)refund["value"])} está {status.ToLowerInvariant()}.",
                        ["isUrgent"] = status == "Recusado", ["type"] = "refund", ["targetId"] = refund["id"],
                    }, "n");
                return null;
            });
        });

        app.MapGet("/api/v1/document/invite/{id}", (HttpContext http, string id) =>
        {
            var invite = http.Store().Find("invites", id);
            var signerIds = invite?["signers"]?.Select(s => (string)s["userId"]).ToList() ?? new List<string>();
            if (invite == null || !signerIds.Any(u => http.VisibleUser(u) != null)) return Http.Message("Convite não encontrado", 404);
            return Http.Json(new JObject
            {
                ["id"] = invite["id"],
                ["documentName"] = invite["documentName"],
                ["description"] = invite["description"],
                ["sentAt"] = invite["sentAt"],
                ["signers"] = new JArray(invite["signers"].Select(s =>
                {
                    var user = http.Store().Find("users", (string)s["userId"]);
                    return new JObject
                    {
                        ["user"] = new JObject { ["id"] = user["id"], ["name"] = user["name"], ["photo"] = user["photo"] },
                        ["attribution"] = s["attribution"],
                        ["status"] = s["status"],
                        ["signedAt"] = s["signedAt"],
                    };
                })),
            });
        });
    }

    /// <summary>Applies <paramref name="change"/> to the stored refund (it returns an error text, or null when done) and answers with the refund as the app sees it.</summary>
    static IResult ChangeRefund(HttpContext http, string id, Func<JObject, string> change)
    {
        var refund = http.Store().Find("refunds", id);
        if (refund == null || http.VisibleUser((string)refund["userId"]) == null) return Http.Message("Reembolso não encontrado", 404);
        var error = change(refund);
        if (error != null) return Http.Message(error, 400);
        refund["updatedAt"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        http.Store().Lock(d =>
        {
            var items = Store.Items(d, "refunds");
            items[items.IndexOf(items.First(x => (string)x["id"] == id))] = refund;
        });
        return Http.Json(RefundView(http, refund));
    }

    static JObject RefundView(HttpContext http, JObject refund)
    {
        var owner = http.Store().Find("users", (string)refund["userId"]);
        var receipt = (string)refund["receiptUploadId"];
        return new JObject
        {
            ["id"] = refund["id"],
            ["userId"] = refund["userId"],
            ["name"] = owner?["name"],
            ["photoUri"] = owner?["photo"],
            ["requestedAt"] = refund["requestedAt"],
            ["expenseDate"] = refund["expenseDate"],
            ["value"] = refund["value"],
            ["refundCategory"] = refund["category"],
            ["message"] = refund["message"],
            ["attachments"] = new JArray((refund["attachments"] ?? new JArray()).Select(a => UploadUri(http, (string)a))),
            ["status"] = refund["status"],
            ["deniedMotive"] = refund["deniedReason"],
            ["updatedAt"] = refund["updatedAt"],
            ["receiptUri"] = receipt == null ? null : UploadUri(http, receipt),
        };
    }

    public static string UploadUri(HttpContext http, string uploadId)
    {
        var name = (string)http.Store().Find("uploads", uploadId)?["fileName"];
        return $"{http.Request.Scheme}://{http.Request.Host}/uploads/{uploadId}/{name}";
    }

    static string Money(decimal value) => "R$ " + value.ToString("N2", CultureInfo.GetCultureInfo("pt-BR"));
}
