// Stand-in for the app's server: the in-memory store, one JSON document of named collections seeded from seed.json.
using Newtonsoft.Json.Linq;

namespace Backend;

public class Store
{
    readonly object gate = new();
    readonly JObject data;
    readonly Dictionary<string, string> tokens = new(); // token -> user id
    int counter;

    public Store(JObject data) => this.data = data;

    /// <summary>The server's today (yyyy-MM-dd): the day it started.</summary>
    public string Today { get; } = DateTime.Today.ToString("yyyy-MM-dd");

    /// <summary>The store of seed.json, where a day without a date is <see cref="Today"/>.</summary>
    public static Store FromSeed(string path = null)
    {
        var store = new Store(JObject.Parse(File.ReadAllText(path ?? Path.Combine(AppContext.BaseDirectory, "seed.json"))));
        foreach (var day in Items(store.data, "days").Where(x => x["date"] == null))
            day["date"] = store.Today;
        return store;
    }

    /// <summary>Runs <paramref name="f"/> on the live document under the store's lock; use it for any read or change.</summary>
    public T Lock<T>(Func<JObject, T> f) { lock (gate) return f(data); }
    public void Lock(Action<JObject> f) { lock (gate) f(data); }

    /// <summary>The named collection of <paramref name="doc"/>, created empty if missing (call inside Lock).</summary>
    public static JArray Items(JObject doc, string name) =>
        doc[name] as JArray ?? (JArray)(doc[name] = new JArray());

    /// <summary>A copy of a collection, safe to read outside the lock (for tests and reports).</summary>
    public JArray Items(string name) => Lock(d => (JArray)Items(d, name).DeepClone());

    /// <summary>A copy of the item with this id in the collection, or null.</summary>
    public JObject Find(string collection, string id) =>
        Lock(d => (JObject)Items(d, collection).FirstOrDefault(x => (string)x["id"] == id)?.DeepClone());

    /// <summary>Adds a copy of <paramref name="item"/> to the collection, giving it an id (prefix + number) if it has none; returns the stored copy.</summary>
    public JObject Add(string collection, JObject item, string idPrefix = "x") => Lock(d =>
    {
        var copy = (JObject)item.DeepClone();
        if (string.IsNullOrEmpty((string)copy["id"])) copy["id"] = NewId(d, collection, idPrefix);
        Items(d, collection).Add(copy);
        return (JObject)copy.DeepClone();
    });

    string NewId(JObject d, string collection, string prefix)
    {
        var ids = Items(d, collection).Select(x => (string)x["id"]).ToHashSet();
        string id;
        do id = prefix + (++counter + Items(d, collection).Count); while (ids.Contains(id));
        return id;
    }

    public string IssueToken(string userId)
    {
        var token = Guid.NewGuid().ToString();
        lock (gate) tokens[token] = userId;
        return token;
    }

    public string UserIdForToken(string token)
    {
        lock (gate) return token != null && tokens.TryGetValue(token, out var id) ? id : null;
    }
}
