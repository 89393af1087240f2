// Stands in for the game's server: start-up, loopback binding, auth, errors and the request pipeline.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace GameServer;

// A refusal: answered as {"message":...,"status_code":Status}.
public class ApiError : Exception
{
    public int Status;
    public ApiError(int status, string message) : base(message) { Status = status; }
}

// One request as a handler sees it: the caller, the route values and the form.
public sealed class Req
{
    public HttpContext Http;
    public GameState S;
    public User User;
    public IFormCollection Form;

    public string Str(string name)
    {
        if (Http.Request.RouteValues.TryGetValue(name, out var rv) && rv != null) return rv.ToString();
        return Form != null && Form.TryGetValue(name, out var v) ? v.ToString() : null;
    }
    public int Int(string name) => int.TryParse(Str(name)?.Trim(), out var i) ? i : throw new ApiError(400, name + " must be a whole number");
    public int Int(string name, int min, int max) => Int(name) is var i && i >= min && i <= max ? i
        : throw new ApiError(400, name + (max == int.MaxValue ? " must be at least " + min : $" must be {min}-{max}"));
    public string Text(string name)
    {
        var s = Str(name)?.Trim();
        return string.IsNullOrEmpty(s) ? throw new ApiError(400, name + " is required") : s;
    }
    public DateTime Now => S.Now();
}

public static class Server
{
    public static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    // Reads --seed FILE and --urls (default http://127.0.0.1:5000; only 127.0.0.1 or localhost hosts),
    // registers the state and maps every endpoint under /api/v1/.
    public static WebApplication Build(string[] args)
    {
        string seed = null, urls = "";
        var rest = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            var kv = args[i].Split('=', 2);
            if (kv[0] != "--seed" && kv[0] != "--urls") { rest.Add(args[i]); continue; }
            string value = kv.Length == 2 ? kv[1] : ++i < args.Length ? args[i] : throw new ArgumentException(kv[0] + " needs a value");
            if (kv[0] == "--seed") seed = value; else urls += ";" + value;
        }
        var bind = urls.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).DefaultIfEmpty("http://127.0.0.1:5000").ToArray();
        foreach (var u in bind)
            if (!Uri.TryCreate(u, UriKind.Absolute, out var uri) || !(uri.Host == "127.0.0.1" || uri.Host.Equals("localhost", StringComparison.OrdinalIgnoreCase)))
                throw new ArgumentException("refusing to bind " + u + ": the stand-in binds to 127.0.0.1 or localhost only");

        var state = seed == null ? GameState.NewWorld() : GameState.Load(seed);
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = rest.ToArray() });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.UseUrls(bind);
        builder.Services.AddSingleton(state);
        var app = builder.Build();

        // A doubled slash is read as one, and a trailing slash is dropped, before routing.
        app.Use((ctx, next) =>
        {
            var p = ctx.Request.Path.Value ?? "";
            var n = Regex.Replace(p, "/{2,}", "/");
            if (n.Length > 1 && n.EndsWith('/')) n = n.TrimEnd('/');
            if (n != p) ctx.Request.Path = n;
            return next(ctx);
        });
        app.UseRouting();
        Endpoints.Map(app);
        // Anything else, a known path with the wrong method too, is a 404.
        app.MapFallback(ctx => WriteJson(ctx.Response, 404, new { message = "no such endpoint", status_code = 404 }));
        return app;
    }

    static Task WriteJson(HttpResponse r, int status, object body)
    {
        r.StatusCode = status;
        r.ContentType = "application/json; charset=utf-8";
        return r.WriteAsync(body is string s ? s : JsonSerializer.Serialize(body, Json));
    }

    public static void Get(this WebApplication app, string pattern, Func<Req, object> h, bool auth = true) =>
        app.MapGet("/api/v1/" + pattern, ctx => Run(ctx, h, auth, false));
    public static void Post(this WebApplication app, string pattern, Func<Req, object> h, bool auth = true) =>
        app.MapPost("/api/v1/" + pattern, ctx => Run(ctx, h, auth, true));

    // Reads the form, then under the state's lock: authenticates, settles the state up to now and runs
    // the handler. A handler returns the answer (an object to serialise, or a ready JSON string).
    static async Task Run(HttpContext ctx, Func<Req, object> h, bool auth, bool form)
    {
        var state = ctx.RequestServices.GetRequiredService<GameState>();
        var req = new Req { Http = ctx, S = state };
        int status = 200;
        object body;
        try
        {
            if (form) req.Form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : FormCollection.Empty;
            lock (state.Sync)
            {
                if (auth) req.User = state.Authenticate(ctx.Request.Headers.Authorization) ?? throw new ApiError(401, "unauthorized: Basic api_key:api_secret needed");
                state.Settle();
                body = h(req);
            }
        }
        catch (ApiError e) { status = e.Status; body = new { message = e.Message, status_code = e.Status }; }
        catch (Exception e) when (e is InvalidDataException or BadHttpRequestException or IOException)
        { status = 400; body = new { message = "bad request: " + e.Message, status_code = 400 }; }
        await WriteJson(ctx.Response, status, body);
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        WebApplication app;
        try { app = Server.Build(args); }
        catch (Exception e) when (e is ArgumentException or IOException or JsonException or UnauthorizedAccessException)
        {
            Console.Error.WriteLine("GameServer: " + e.Message);
            return 2;
        }
        app.Run();
        return 0;
    }
}
