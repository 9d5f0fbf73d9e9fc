// Stand-in for the app's server: benefit bags and statements, cards, Pix and balance transfers of the signed-in user.
using Newtonsoft.Json.Linq;

namespace Backend.Endpoints;

public static class Benefits
{
    static readonly string[] texts = { "operationId", "service", "city", "state", "establishment", "cnpj", "paymentMethod", "sendingUserName", "receivingUserName", "name", "transferMessage" };

    public static void MapBenefits(this WebApplication app)
    {
        // One bag with its statement, newest first.
        app.MapGet("/api/v1/benefits/bags/{id}/extract", (HttpContext http, string id) => http.Store().Lock(d =>
        {
            var bag = OwnBag(d, http.UserId(), id);
            if (bag == null) return Http.Message("Benefício não encontrado", 404);
            var copy = (JObject)bag.DeepClone();
            copy["extract"] = new JArray(Store.Items(d, "statements").OfType<JObject>().Where(s => (string)s["bagId"] == id)
                .OrderByDescending(s => (DateTimeOffset)s["date"]).Select(Entry));
            return Http.Json(copy);
        }));

        app.MapGet("/api/v1/benefits/cards", (HttpContext http) => http.Store().Lock(d =>
            Http.Json(new JArray(Store.Items(d, "cards").OfUser(http.UserId()).Select(Card)))));

        app.MapGet("/api/v1/benefits/cards/{id}", (HttpContext http, string id) => http.Store().Lock(d =>
            OwnCard(d, http.UserId(), id) is JObject card ? Http.Json(Card(card)) : Http.Message("Cartão não encontrado", 404)));

        app.MapGet("/api/v1/benefits/cards/{id}/images", (HttpContext http, string id) => http.Store().Lock(d =>
            OwnCard(d, http.UserId(), id) is JObject card ? Http.Json(card["images"] ?? new JArray()) : Http.Message("Cartão não encontrado", 404)));

        app.MapGet("/api/v1/benefits/cards/{id}/dependents", (HttpContext http, string id) => http.Store().Lock(d =>
            OwnCard(d, http.UserId(), id) == null
                ? Http.Message("Cartão não encontrado", 404)
                : Http.Json(new JArray(Store.Items(d, "dependents").OfType<JObject>().Where(x => (string)x["cardId"] == id)))));

        app.MapPost("/api/v1/benefits/pix/verify", async (HttpContext http) =>
        {
            var key = (string)(await http.Body())["key"];
            var found = http.Store().Lock(d => PixKey(d, key)?.DeepClone());
            return found != null ? Http.Json(found) : Http.Message("Chave Pix não encontrada", 404);
        });

        // Pix from a bag: the password of the bag's card must match, the amount fits the balance; the bag's balance drops and the statement gets the payment.
        app.MapPost("/api/v1/benefits/bags/{id}/pix", async (HttpContext http, string id) =>
        {
            var body = await http.Body();
            var amount = Math.Round((double?)body.Field("amount") ?? 0, 2);
            var key = (string)(body.Field("verifyKeyResult") as JObject ?? new JObject()).Field("key");
            var password = (string)body.Field("cardPassword");
            return http.Store().Lock(d =>
            {
                var userId = http.UserId();
                var bag = OwnBag(d, userId, id);
                var pix = PixKey(d, key);
                if (bag == null) return Http.Message("Benefício não encontrado", 404);
                if (pix == null) return Http.Message("Chave Pix não encontrada", 404);
                if (!Store.Items(d, "cards").OfUser(userId).Any(c => c["bagIds"]?.Values<string>().Contains(id) == true && (string)c["password"] == password)) return Http.Message("Senha do cartão incorreta", 400);
                if (amount <= 0) return Http.Message("O valor deve ser maior que zero", 400);
                if (amount > (double)bag["balance"]) return Http.Message("Valor acima do saldo disponível", 400);
                bag["balance"] = Math.Round((double)bag["balance"] - amount, 2);
                var entry = Statement(d, userId, bag, "Payment", -amount, "", (string)pix["name"], "Pix");
                entry["paymentMethod"] = "Pix";
                entry["establishment"] = (string)pix["name"];
                return Http.Json(Entry(entry));
            });
        });

        app.MapGet("/api/v1/benefits/users/cpf/{cpf}", (HttpContext http, string cpf) => http.Store().Lock(d =>
            Receiver(d, http.UserId(), cpf) is JObject user
                ? Http.Json(new { id = (string)user["id"], name = (string)user["name"] })
                : Http.Message("Nenhum colega com esse CPF", 404)));

        // Moves an amount from a flexible bag to another bag of the user (toBagId) or to the same category of a colleague (cpf).
        app.MapPost("/api/v1/benefits/transfers", async (HttpContext http) =>
        {
            var body = await http.Body();
            var amount = Math.Round((double?)body["amount"] ?? 0, 2);
            return http.Store().Lock(d =>
            {
                var userId = http.UserId();
                var from = OwnBag(d, userId, (string)body["fromBagId"]);
                if (from == null) return Http.Message("Benefício não encontrado", 404);
                if (!(bool)from["enabled"]) return Http.Message("Só o saldo flexível pode ser transferido", 400);
                var receiver = string.IsNullOrEmpty((string)body["cpf"]) ? null : Receiver(d, userId, (string)body["cpf"]);
                var to = receiver != null
                    ? Store.Items(d, "bags").OfUser((string)receiver["id"]).FirstOrDefault(b => (string)b["flexibleCategory"] == (string)from["flexibleCategory"])
                    : OwnBag(d, userId, (string)body["toBagId"]);
                if (to == null || to == from) return Http.Message(receiver != null ? "O colega não tem essa categoria" : "Destino não encontrado", 404);
                if (amount <= 0) return Http.Message("O valor deve ser maior que zero", 400);
                if (amount > (double)from["balance"]) return Http.Message("Valor acima do saldo disponível", 400);
                var sender = (string)Store.Items(d, "users").First(u => (string)u["id"] == userId)["name"];
                var receiverName = (string)receiver?["name"] ?? sender;
                from["balance"] = Math.Round((double)from["balance"] - amount, 2);
                to["balance"] = Math.Round((double)to["balance"] + amount, 2);
                var service = receiver != null ? "Transferência enviada" : "Transferência entre benefícios";
                var sent = Statement(d, userId, from, "Transfer", -amount, sender, receiverName, service);
                var got = Statement(d, (string)to["userId"], to, "Transfer", amount, sender, receiverName, receiver != null ? "Transferência recebida" : service);
                sent["benefitToTransfer"] = got["benefitToTransfer"] = to["flexibleCategory"];
                got["benefit"] = from["flexibleCategory"];
                got["operationId"] = sent["operationId"];
                return Http.Json(Entry(sent));
            });
        });
    }

    static JObject OwnBag(JObject d, string userId, string id) =>
        Store.Items(d, "bags").OfUser(userId).FirstOrDefault(b => (string)b["id"] == id);

    static JObject OwnCard(JObject d, string userId, string id) =>
        Store.Items(d, "cards").OfUser(userId).FirstOrDefault(c => (string)c["id"] == id);

    static JObject PixKey(JObject d, string key) =>
        Store.Items(d, "pixKeys").OfType<JObject>().FirstOrDefault(k => key != null && (string)k["key"] == key.Trim());

    /// <summary>A colleague of the same company with this CPF (digits only), never the user.</summary>
    static JObject Receiver(JObject d, string userId, string cpf)
    {
        var users = Store.Items(d, "users").OfType<JObject>();
        var company = (string)users.First(u => (string)u["id"] == userId)["companyId"];
        var digits = new string((cpf ?? "").Where(char.IsDigit).ToArray());
        var owner = (string)Store.Items(d, "beneficiaries").FirstOrDefault(b => (string)b["cpf"] == digits)?["userId"];
        return users.FirstOrDefault(u => (string)u["id"] == owner && owner != userId && (string)u["companyId"] == company);
    }

    static JObject Card(JObject card)
    {
        var copy = (JObject)card.DeepClone();
        copy.Remove("password");
        return copy;
    }

    /// <summary>A statement entry as the app reads it: every text field present (empty when unknown).</summary>
    static JObject Entry(JObject entry)
    {
        var copy = (JObject)entry.DeepClone();
        foreach (var name in texts)
            copy[name] ??= "";
        copy["category"] ??= new JObject { ["name"] = "" };
        return copy;
    }

    /// <summary>Adds a statement entry for the bag dated now and returns the stored entry.</summary>
    static JObject Statement(JObject d, string userId, JObject bag, string type, double price, string sendingUserName, string receivingUserName, string service = "")
    {
        var statements = Store.Items(d, "statements");
        var entry = new JObject
        {
            ["id"] = "s" + (statements.Count + 1),
            ["userId"] = userId,
            ["bagId"] = bag["id"],
            ["operationId"] = "OP" + (2000 + statements.Count + 1),
            ["type"] = type,
            ["service"] = service,
            ["date"] = DateTimeOffset.Now,
            ["price"] = price,
            ["benefit"] = bag["flexibleCategory"],
            ["sendingUserName"] = sendingUserName,
            ["receivingUserName"] = receivingUserName,
        };
        statements.Add(entry);
        return entry;
    }
}
