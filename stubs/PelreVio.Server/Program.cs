// Stand-in for the server: hosts the client as a Blazor Web App, signs users in with a cookie and
// serves the Smart API from memory.
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.FileProviders;
using PelreVio.Client;
using PelreVio.Server;
using PelreVio.Server.Api;
using PelreVio.Server.Components;
using PelreVio.Server.Data;

var builder = WebApplication.CreateBuilder(args);

// The client's files (_framework, _content) are served from the build output in every environment.
builder.WebHost.UseStaticWebAssets();

builder.Services.AddRazorComponents()
    .AddInteractiveServerComponents()
    .AddInteractiveWebAssemblyComponents();

builder.Services.AddAuthentication(CookieAuthenticationDefaults.AuthenticationScheme)
    .AddCookie(options =>
    {
        options.LoginPath = "/Account/Login";
        // API callers get 401 instead of a redirect to the sign-in page.
        options.Events.OnRedirectToLogin = context =>
        {
            if (context.Request.Path.StartsWithSegments("/api"))
            {
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            }
            else
            {
                context.Response.Redirect(context.RedirectUri);
            }
            return Task.CompletedTask;
        };
    });
builder.Services.AddAuthorization();
builder.Services.AddCascadingAuthenticationState();
builder.Services.AddScoped<AuthenticationStateProvider, PersistingAuthenticationStateProvider>();

GeneralServices.RegisterGeneralSerivces(builder.Services);

// The SmartAPI used while rendering on the server calls this server's own /api with the cookie of
// the request that opened the scope: the page request when prerendering, the circuit's connection
// request on the interactive server side.
builder.Services.AddHttpContextAccessor();
builder.Services.AddSingleton(new SocketsHttpHandler { UseCookies = false });
builder.Services.AddScoped<ISmartAPI>(services =>
{
    var httpClient = new HttpClient(services.GetRequiredService<SocketsHttpHandler>(), disposeHandler: false)
    {
        BaseAddress = OwnAddress(services),
    };
    var cookie = services.GetRequiredService<IHttpContextAccessor>().HttpContext?.Request.Headers.Cookie.ToString();
    if (!string.IsNullOrEmpty(cookie))
    {
        httpClient.DefaultRequestHeaders.Add("Cookie", cookie);
    }
    return new SmartAPI(httpClient);
});

builder.Services.AddSingleton(new MemoryStore(builder.Configuration));

var app = builder.Build();

app.UseStaticFiles(NodeModule("bootstrap/dist", "/lib/bootstrap"));
app.UseStaticFiles(NodeModule("bootstrap-icons/font", "/lib/bootstrap-icons"));
app.UseAntiforgery();

app.MapStaticAssets();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddInteractiveWebAssemblyRenderMode()
    .AddAdditionalAssemblies(typeof(UserInfo).Assembly);

app.MapPost("/Account/Logout", async (HttpContext context, [FromForm] string? returnUrl) =>
{
    await context.SignOutAsync(CookieAuthenticationDefaults.AuthenticationScheme);
    return TypedResults.LocalRedirect("~/" + returnUrl?.TrimStart('/', '\\'));
});

app.MapSmartApi();

app.Run();

StaticFileOptions NodeModule(string folder, string requestPath) => new()
{
    FileProvider = new PhysicalFileProvider(Path.Combine(app.Environment.ContentRootPath, "node_modules", folder)),
    RequestPath = requestPath,
};

// The first address the server listens on, with a wildcard host replaced by the loopback address.
static Uri OwnAddress(IServiceProvider services)
{
    var address = services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()?.Addresses.FirstOrDefault()
        ?? services.GetRequiredService<IConfiguration>()["urls"]?.Split(';')[0]
        ?? "http://127.0.0.1:5000";
    var uri = new UriBuilder(address.Replace("://+", "://127.0.0.1").Replace("://*", "://127.0.0.1"));
    if (uri.Host is "0.0.0.0" or "[::]")
    {
        uri.Host = "127.0.0.1";
    }
    return uri.Uri;
}

public partial class Program { }
