// Stand-in for Azure AI Search, which can't be had here: keeps indexes and their documents in memory
// and answers the calls that Azure.Search.Documents makes for the search module (api-version 2023-11-01).
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

var app = WebApplication.CreateBuilder(args).Build();
var adminApiKey = app.Configuration["AdminApiKey"];
var indexes = new Dictionary<string, (JsonObject Definition, Dictionary<string, JsonObject> Documents)>();

app.Use((context, next) =>
{
    if (context.Request.Headers["api-key"] == adminApiKey)
        return next(context);
    context.Response.StatusCode = StatusCodes.Status403Forbidden;
    return Task.CompletedTask;
});

app.MapPut("/indexes('{name}')", async (string name, HttpRequest request) =>
{
    var definition = await ReadAsync(request);
    if (KeyField(definition) == null)
        return Error(StatusCodes.Status400BadRequest, $"The index '{name}' has no key field.");
    lock (indexes)
    {
        var created = !indexes.TryGetValue(name, out var existing);
        indexes[name] = (definition, existing.Documents ?? new());
        return Results.Json(definition, statusCode: created ? StatusCodes.Status201Created : StatusCodes.Status200OK);
    }
});

app.MapPost("/indexes('{name}')/docs/search.index", async (string name, HttpRequest request) =>
{
    var batch = await ReadAsync(request);
    lock (indexes)
    {
        if (!indexes.TryGetValue(name, out var index))
            return Error(StatusCodes.Status404NotFound, $"The index '{name}' was not found.");
        var keyField = KeyField(index.Definition)!;
        var results = new JsonArray();
        foreach (var action in batch["value"]!.AsArray().Select(a => a!.AsObject()))
        {
            var key = (string)action[keyField]!;
            // Any action but delete merges the sent fields into the stored document, creating it
            // if missing; the upload action of Azure AI Search replaces the whole document
            // instead.
            if ((string?)action["@search.action"] == "delete")
                index.Documents.Remove(key);
            else
            {
                if (!index.Documents.TryGetValue(key, out var document))
                    index.Documents[key] = document = new JsonObject();
                foreach (var (field, value) in action.Where(p => p.Key != "@search.action"))
                    document[field] = value?.DeepClone();
            }
            // Each action is reported as successful; Azure AI Search reports failures per action.
            results.Add(new JsonObject { ["key"] = key, ["status"] = true, ["errorMessage"] = null, ["statusCode"] = 200 });
        }
        return Results.Json(new JsonObject { ["value"] = results });
    }
});

app.MapPost("/indexes('{name}')/docs/search.post.search", async (string name, HttpRequest request) =>
{
    var query = await ReadAsync(request);
    lock (indexes)
    {
        if (!indexes.TryGetValue(name, out var index))
            return Error(StatusCodes.Status404NotFound, $"The index '{name}' was not found.");
        var search = ((string?)query["search"])?.Trim() ?? string.Empty;
        // Any word shared with a searchable field is a match; query operators, filter, orderby and
        // searchFields are ignored here, unlike Azure AI Search.
        var terms = Words(search).ToHashSet();
        var searchable = index.Definition["fields"]!.AsArray()
            .Where(f => (bool?)f!["searchable"] == true).Select(f => (string)f!["name"]!).ToList();
        var hits = index.Documents.Values
            .Where(d => search is "" or "*" || searchable.Any(f => Strings(d[f]).SelectMany(Words).Any(terms.Contains)))
            .ToList();
        var response = new JsonObject();
        if ((bool?)query["count"] == true)
            response["@odata.count"] = hits.Count;
        response["value"] = new JsonArray(hits.Skip((int?)query["skip"] ?? 0).Take((int?)query["top"] ?? 50)
            .Select(Hit).ToArray());
        return Results.Json(response);
    }
});

app.Run();

static async Task<JsonObject> ReadAsync(HttpRequest request) => (await JsonNode.ParseAsync(request.Body))!.AsObject();

static string? KeyField(JsonObject definition) =>
    definition["fields"]?.AsArray().Where(f => (bool?)f!["key"] == true).Select(f => (string?)f!["name"]).FirstOrDefault();

// A stored document as a search result: a copy of it with its score first.
static JsonNode Hit(JsonObject document)
{
    var hit = document.DeepClone().AsObject();
    // Each hit scores 1.0, whereas Azure AI Search scores by relevance.
    hit.Insert(0, "@search.score", 1.0);
    return hit;
}

static IResult Error(int statusCode, string message) =>
    Results.Json(new JsonObject { ["error"] = new JsonObject { ["message"] = message } }, statusCode: statusCode);

// A string field's value, or a list of strings.
static IEnumerable<string> Strings(JsonNode? value) => value switch
{
    JsonArray list => list.Select(v => (string?)v ?? string.Empty),
    JsonValue single when single.TryGetValue<string>(out var text) => new[] { text },
    _ => Array.Empty<string>()
};

// Case is ignored and anything but letters and digits separates words, so the backslash escapes
// that SanitizeQueryParameters writes are taken off.
static IEnumerable<string> Words(string text) =>
    Regex.Split(text.ToLowerInvariant(), @"[^\p{L}\p{N}]+").Where(w => w.Length > 0);
