// STAND-IN for the shop's OCC web service and OAuth server, which cannot be had here.
// A small working replacement on https://localhost:9002 that serves what GarraTix's
// ShopServiceRequest sends. Users, products and cost centers come from shopdata.json beside it;
// carts live in memory; the issued tokens are kept in the JSON file that GARRATIX_SHOP_SESSIONS
// names, so that they survive a restart. A user name "<customer>_<salesrep>" signs in with the
// sales rep's password and acts for that customer.
using System.Text.Json;
using System.Text.Json.Nodes;

var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "shopdata.json")));
var customers = data["customers"].AsArray().ToDictionary(c => (string)c["uid"]);
var salesReps = data["salesReps"].AsArray().ToDictionary(r => (string)r["uid"]);
var products = data["products"].AsArray().ToDictionary(p => (string)p["code"]);
var sessionsFile = Environment.GetEnvironmentVariable("GARRATIX_SHOP_SESSIONS");
var saved = sessionsFile != null && File.Exists(sessionsFile)
    ? JsonSerializer.Deserialize<Dictionary<string, Session[]>>(File.ReadAllText(sessionsFile)) : null;
var tokens = (saved?["tokens"] ?? []).Where(s => s.Expiry > DateTime.UtcNow).ToDictionary(s => s.Token);
var refreshTokens = (saved?["refreshTokens"] ?? []).Where(s => s.Expiry > DateTime.UtcNow).ToDictionary(s => s.Refresh);
var carts = new Dictionary<string, List<ShopCart>>();
var gate = new object();
int nextCartCode = 100000;

var builder = WebApplication.CreateBuilder(args);
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();
app.Urls.Clear();
app.Urls.Add("https://localhost:9002");

IResult Errors(string type, string message) =>
    Results.Json(new JsonObject { ["errors"] = new JsonArray(new JsonObject { ["type"] = type, ["message"] = message }) }, statusCode: 400);

IResult Token(string login, string customer)
{
    var session = new Session(login, customer, Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), DateTime.UtcNow.AddHours(12));
    tokens[session.Token] = session;
    refreshTokens[session.Refresh] = session;
    if (sessionsFile != null)
        File.WriteAllText(sessionsFile, JsonSerializer.Serialize(new { tokens = tokens.Values, refreshTokens = refreshTokens.Values }));
    return Results.Json(new JsonObject
    {
        ["access_token"] = session.Token, ["token_type"] = "bearer", ["refresh_token"] = session.Refresh,
        ["expires_in"] = 43199, ["scope"] = "basic openid"
    });
}

app.MapPost("/authorizationserver/oauth/token", (HttpRequest request) =>
{
    var form = request.ReadFormAsync().Result;
    lock (gate)
    {
        if (form["client_id"] != (string)data["clientId"])
            return Results.Json(new JsonObject { ["error"] = "invalid_client", ["error_description"] = "Bad client credentials" }, statusCode: 401);
        if (form["grant_type"] == "refresh_token")
        {
            string refresh = form["refresh_token"];
            if (refresh == null || !refreshTokens.Remove(refresh, out var old))
                return Results.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Invalid refresh token: " + refresh }, statusCode: 400);
            return Token(old.Login, old.Customer);
        }
        string username = form["username"], password = form["password"];
        string customer = null;
        bool valid = false;
        if (customers.TryGetValue(username ?? "", out var c))
        {
            valid = (string)c["password"] == password;
            customer = username;
        }
        else if (salesReps.TryGetValue(username ?? "", out var rep))
        {
            valid = (string)rep["password"] == password;
        }
        else if (username != null && username.Contains('_'))
        {
            customer = username.Substring(0, username.IndexOf('_'));
            valid = customers.ContainsKey(customer) && salesReps.TryGetValue(username.Substring(username.IndexOf('_') + 1), out rep)
                && (string)rep["password"] == password;
        }
        if (!valid)
            return Results.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Bad credentials" }, statusCode: 400);
        return Token(username, customer);
    }
});

// Every OCC call needs a live bearer token; a token may only use its own user in /users/{uid}.
app.Use(async (context, next) =>
{
    // Here product search and product details also demand a bearer token, whereas the real shop
    // web service answers those product calls without one.
    if (!context.Request.Path.StartsWithSegments("/webservices/v2/" + (string)data["siteId"]))
    {
        await next();
        return;
    }
    string header = context.Request.Headers.Authorization;
    Session session = null;
    lock (gate)
    {
        if (header != null && header.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase)
            && tokens.TryGetValue(header.Substring(7).Trim(), out session) && session.Expiry < DateTime.UtcNow)
            session = null;
    }
    if (session == null)
    {
        context.Response.StatusCode = 401;
        await context.Response.WriteAsJsonAsync(new JsonObject { ["error"] = "invalid_token", ["error_description"] = "Invalid access token" });
        return;
    }
    context.Items["session"] = session;
    await next();
});

var occ = app.MapGroup("/webservices/v2/" + (string)data["siteId"]);

// The customer a call acts for, or a 403 for a sales rep's own token or another user's path.
Session Caller(HttpContext context, string uid, out IResult denied)
{
    var session = (Session)context.Items["session"];
    denied = (uid != null && uid != "current" && uid != session.Login) || session.Customer == null ? Results.StatusCode(403) : null;
    return session;
}

JsonObject PriceJson(double value) => new JsonObject { ["value"] = Math.Round(value, 2), ["curreny"] = "EUR" };

JsonObject ProductJson(JsonNode p) => new JsonObject
{
    ["code"] = (string)p["code"], ["name"] = (string)p["name"], ["purchasable"] = true, ["availableForPickup"] = true,
    ["stock"] = new JsonObject { ["stockLevel"] = (int)p["stockLevel"] }, ["price"] = PriceJson((double)p["price"]),
    ["minOrderQuantity"] = (int)p["minOrderQuantity"], ["url"] = "/p/" + (string)p["code"], ["baseProduct"] = ""
};

JsonNode CostCenterJson(string customer, string code) =>
    code == null ? null : customers[customer]["costCenters"].AsArray().FirstOrDefault(cc => (string)cc["code"] == code)?.DeepClone()
        ?? new JsonObject { ["code"] = code };

JsonObject EntryJson(string customer, ShopEntry entry, int number)
{
    var p = products[entry.ProductCode];
    return new JsonObject
    {
        ["entryNumber"] = number, ["quantity"] = entry.Quantity, ["totalPrice"] = PriceJson(entry.Quantity * (double)p["price"]),
        ["product"] = new JsonObject { ["code"] = (string)p["code"], ["name"] = (string)p["name"], ["url"] = "/p/" + (string)p["code"] },
        ["costCenter"] = CostCenterJson(customer, entry.CostCenterCode)
    };
}

JsonObject CartJson(string customer, ShopCart cart) => new JsonObject
{
    ["code"] = cart.Code, ["guid"] = cart.Guid, ["totalItems"] = cart.Entries.Count,
    ["entries"] = new JsonArray(cart.Entries.Select((e, i) => (JsonNode)EntryJson(customer, e, i)).ToArray())
};

List<ShopCart> CartsOf(string customer) => carts.TryGetValue(customer, out var list) ? list : carts[customer] = new List<ShopCart>();

occ.MapGet("/users/{uid}", (HttpContext context, string uid) =>
{
    var session = Caller(context, uid, out var denied);
    if (denied != null) return denied;
    var c = customers[session.Customer];
    return Results.Json(new JsonObject
    {
        ["uid"] = session.Customer, ["name"] = (string)c["firstName"] + " " + (string)c["lastName"],
        ["firstName"] = (string)c["firstName"], ["lastName"] = (string)c["lastName"],
        ["language"] = new JsonObject { ["active"] = true, ["isocode"] = "de", ["name"] = "Deutsch", ["nativeName"] = "Deutsch" }
    });
});

occ.MapGet("/users/{uid}/carts", (HttpContext context, string uid) =>
{
    var session = Caller(context, uid, out var denied);
    if (denied != null) return denied;
    lock (gate)
    {
        var result = new JsonObject();
        foreach (var cart in CartsOf(session.Customer))
            result[cart.Code] = CartJson(session.Customer, cart);
        return Results.Json(result);
    }
});

occ.MapPost("/users/{uid}/carts", (HttpContext context, string uid) =>
{
    var session = Caller(context, uid, out var denied);
    if (denied != null) return denied;
    lock (gate)
    {
        var cart = new ShopCart((nextCartCode++).ToString("D8"), Guid.NewGuid().ToString(), new List<ShopEntry>());
        CartsOf(session.Customer).Add(cart);
        return Results.Json(CartJson(session.Customer, cart), statusCode: 201);
    }
});

occ.MapGet("/users/{uid}/carts/current", (HttpContext context, string uid) =>
{
    var session = Caller(context, uid, out var denied);
    if (denied != null) return denied;
    lock (gate)
    {
        var cart = CartsOf(session.Customer).LastOrDefault();
        return cart == null ? Errors("CartError", "No cart created yet.") : Results.Json(CartJson(session.Customer, cart));
    }
});

occ.MapPost("/users/{uid}/carts/{cartId}/entries", (HttpContext context, string uid, string cartId, JsonObject body) =>
{
    var session = Caller(context, uid, out var denied);
    if (denied != null) return denied;
    lock (gate)
    {
        var cart = CartsOf(session.Customer).FirstOrDefault(c => c.Code == cartId);
        if (cart == null) return Errors("CartError", "Cart not found.");
        string code = (string)body["product"]?["code"];
        if (code == null || !products.ContainsKey(code)) return Errors("UnknownIdentifierError", "Product with code '" + code + "' not found.");
        int quantity = (int?)body["quantity"] ?? 1;
        cart.Entries.Add(new ShopEntry(code, quantity, (string)body["costCenterCode"]));
        return Results.Json(new JsonObject
        {
            ["entry"] = EntryJson(session.Customer, cart.Entries[^1], cart.Entries.Count - 1),
            ["quantity"] = quantity, ["quantityAdded"] = quantity, ["statusCode"] = "success"
        });
    }
});

occ.MapDelete("/users/{uid}/carts/{cartId}/entries/{entryNumber}", (HttpContext context, string uid, string cartId, int entryNumber) =>
{
    var session = Caller(context, uid, out var denied);
    if (denied != null) return denied;
    lock (gate)
    {
        var cart = CartsOf(session.Customer).FirstOrDefault(c => c.Code == cartId);
        if (cart == null) return Errors("CartError", "Cart not found.");
        if (entryNumber < 0 || entryNumber >= cart.Entries.Count) return Errors("CartEntryError", "Entry not found");
        cart.Entries.RemoveAt(entryNumber);
        return Results.Ok();
    }
});

// Every match comes back in one response without paging information, whereas the real service
// pages its search results.
occ.MapGet("/products/search", (string query) =>
    Results.Json(new JsonObject
    {
        ["products"] = new JsonArray(products.Values
            .Where(p => ((string)p["code"]).Contains(query ?? "", StringComparison.OrdinalIgnoreCase) || ((string)p["name"]).Contains(query ?? "", StringComparison.OrdinalIgnoreCase))
            .Select(p => (JsonNode)ProductJson(p)).ToArray())
    }));

occ.MapGet("/products/{code}", (string code) =>
    products.TryGetValue(code, out var p) ? Results.Json(ProductJson(p)) : Errors("UnknownIdentifierError", "Product with code '" + code + "' not found."));

occ.MapGet("/costcenters", (HttpContext context) =>
{
    var session = Caller(context, null, out var denied);
    if (denied != null) return denied;
    return Results.Json(new JsonObject { ["costCenters"] = customers[session.Customer]["costCenters"].DeepClone() });
});

app.Run();

record Session(string Login, string Customer, string Token, string Refresh, DateTime Expiry);
record ShopCart(string Code, string Guid, List<ShopEntry> Entries);
record ShopEntry(string ProductCode, int Quantity, string CostCenterCode);
