using System.Net;
using System.Security.Claims;
using System.Text.RegularExpressions;
using Bunit;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.Mvc.Testing.Handlers;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using PelreVio.Client;
using PelreVio.DTO.Fmea;

namespace PelreVio.Tests;

/// <summary>The server stand-in run in-process, with a client signed in as the administrator.</summary>
public sealed class ServerFixture : IAsyncLifetime
{
    public const string AdminEmail = "admin@pelrevio.local";
    public const string AdminPassword = "Admin!2345";

    public ServerFixture()
    {
        // Pages the server renders itself (the sign-in page, the redirect target) call the server's
        // own /api with the request's cookie; in-process that address is the test server's handler.
        Factory = new WebApplicationFactory<Program>().WithWebHostBuilder(host => host.ConfigureTestServices(services =>
            services.AddScoped<ISmartAPI>(scope =>
            {
                var client = new HttpClient(Factory!.Server.CreateHandler()) { BaseAddress = Factory.Server.BaseAddress };
                var cookie = scope.GetRequiredService<IHttpContextAccessor>().HttpContext?.Request.Headers.Cookie.ToString();
                if (!string.IsNullOrEmpty(cookie)) client.DefaultRequestHeaders.Add("Cookie", cookie);
                return new SmartAPI(client);
            })));
    }

    public WebApplicationFactory<Program> Factory { get; }
    public HttpClient Client { get; private set; } = default!;
    public ISmartAPI Api { get; private set; } = default!;
    public string AdminId { get; private set; } = default!;

    public async Task InitializeAsync()
    {
        Client = Factory.CreateClient();
        Assert.True(await SignInAsync(Client, AdminEmail, AdminPassword));
        Api = new SmartAPI(Client);
        AdminId = (await Api.UserAllAsync()).Single(u => u.Email == AdminEmail).Id;
    }

    /// <summary>Signs in through the Account/Login form; true when the server then lets the client call the API.</summary>
    public static async Task<bool> SignInAsync(HttpClient client, string email, string password)
    {
        await PostFormAsync(client, "/Account/Login", new() { ["Input.Email"] = email, ["Input.Password"] = password });
        return await CanCallApiAsync(client);
    }

    public static async Task<bool> CanCallApiAsync(HttpClient client) => (await client.GetAsync("/api/MaxPermission")).IsSuccessStatusCode;

    /// <summary>Posts the given fields with the hidden fields (antiforgery token) of the login page; returns the answer page.</summary>
    public static async Task<string> PostFormAsync(HttpClient client, string path, Dictionary<string, string> fields)
    {
        var form = await client.GetStringAsync("/Account/Login");
        foreach (Match hidden in Regex.Matches(form, "<input type=\"hidden\" name=\"([^\"]+)\" value=\"([^\"]*)\""))
        {
            fields.TryAdd(hidden.Groups[1].Value, WebUtility.HtmlDecode(hidden.Groups[2].Value));
        }
        return await (await client.PostAsync(path, new FormUrlEncodedContent(fields))).Content.ReadAsStringAsync();
    }

    /// <summary>
    /// A SmartAPI signed in as the administrator, whose requests the server answers with 500 while
    /// <paramref name="refused"/> holds for them: a server that fails.
    /// </summary>
    public async Task<ISmartAPI> RefusingApiAsync(Func<HttpRequestMessage, bool> refused)
    {
        var client = Factory.CreateDefaultClient(new CookieContainerHandler(), new RefusingHandler(refused));
        Assert.True(await SignInAsync(client, AdminEmail, AdminPassword));
        return new SmartAPI(client);
    }

    private sealed class RefusingHandler(Func<HttpRequestMessage, bool> refused) : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!refused(request)) return await base.SendAsync(request, cancellationToken);
            // As over a network, the answer comes later.
            await Task.Yield();
            return new HttpResponseMessage(HttpStatusCode.InternalServerError);
        }
    }

    /// <summary>A new FMEA of company 1, for one test.</summary>
    public Task<FmeaDto> NewFmeaAsync(string subject) =>
        Api.FmeaPOSTAsync(new FmeaDto { Subject = subject, IdNumber = subject, FmeaMode = FmeaModeEnum.PFMEA, CompanyId = 1 });

    /// <summary>
    /// A process with a step, and a failure chain on it: effect (S 8) linked to mode linked to the
    /// step's cause (O 4, D 7), AP High.
    /// </summary>
    public async Task<Lvl3FailureCauseDto> LinkedChainAsync(FmeaDto fmea)
    {
        var process = await Api.ProcessFlowPOSTAsync(new ProcessFlowItemDto { FmeaId = fmea.Id, Order = 10000, ProcessName = "Assembly" });
        var step = await Api.ProcessFlowPOSTAsync(new ProcessFlowItemDto { FmeaId = fmea.Id, Order = 10000, ProcessName = "Press", ParentId = process.Id });
        var effect = await Api.Lvl1FailureEffectPOSTAsync(new Lvl1FailureEffectDto { FmeaId = fmea.Id, FunctionType = FunctionTypeEnum.EndUser, FailureEffects = "Leak", Severity = 8 });
        var mode = await Api.Lvl2FailureModePOSTAsync(new Lvl2FailureModeDto { FmeaId = fmea.Id, FailureMode = "Seal missing", ProcessIdsControlPlanRelevant = [] });
        var cause = await Api.Lvl3FailureCausePOSTAsync(new Lvl3FailureCauseDto { FmeaId = fmea.Id, ProcessFlowItemId = step.Id, FailureCauseOfTheWorkElement = "Seal not fed", OccurrenceOfTheFC = 4, DetectionOfTheFcFm = 7 });
        await Api.NetworkLvl1Lvl2POSTAsync(new NetworkLvl1Lvl2Dto { FmeaId = fmea.Id, Lvl1FailureEffectId = effect.Lvl1FailureEffectId, Lvl2FailureModeId = mode.Lvl2FailureModeId });
        await Api.NetworkLvl2Lvl3POSTAsync(new NetworkLvl2Lvl3Dto { FmeaId = fmea.Id, Lvl2FailureModeId = mode.Lvl2FailureModeId, Lvl3FailureCauseId = cause.Lvl3FailureCauseId });
        return cause;
    }

    public async Task DisposeAsync()
    {
        Client.Dispose();
        await Factory.DisposeAsync();
    }
}

[CollectionDefinition("server")]
public sealed class ServerCollection : ICollectionFixture<ServerFixture>;

/// <summary>
/// A bUnit context with the services the program registers: the general services, SmartAPI over the
/// signed-in client, the administrator as the authenticated user, JS interop in loose mode with
/// "confirm" answered yes.
/// </summary>
[Collection("server")]
public abstract class PageTest : BunitContext
{
    protected static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

    protected PageTest(ServerFixture server)
    {
        Server = server;
        Api = new SmartAPI(server.Client);
        Configure(this, Api, server.AdminId, ServerFixture.AdminEmail);
    }

    /// <summary>The services of the program for a user signed in on the client under the api.</summary>
    protected static void Configure(BunitContext context, ISmartAPI api, string userId, string email)
    {
        context.Services.AddSingleton(api);
        GeneralServices.RegisterGeneralSerivces(context.Services);
        var auth = context.AddAuthorization();
        auth.SetAuthorized(email);
        auth.SetClaims(new Claim(ClaimTypes.NameIdentifier, userId));
        context.JSInterop.Mode = JSRuntimeMode.Loose;
        context.JSInterop.Setup<bool>("confirm", _ => true).SetResult(true);
    }

    protected ServerFixture Server { get; }
    protected ISmartAPI Api { get; }

    /// <summary>The pages of this test call the server through this API (before the first render).</summary>
    protected void UseApi(ISmartAPI api) => Services.AddSingleton(api);

    /// <summary>
    /// Finds and triggers on the renderer's dispatcher, so no render (after an HTTP answer) can
    /// replace the found element before its event is raised.
    /// </summary>
    protected Task ActAsync(Func<Task> step) => Renderer.Dispatcher.InvokeAsync(step);

    /// <summary>The action table's cell in a row under a header.</summary>
    protected static AngleSharp.Dom.IElement ActionCell<T>(IRenderedComponent<T> cut, string scope, int row, string header) where T : Microsoft.AspNetCore.Components.IComponent
    {
        var grid = cut.Find((scope + " .e-grid").Trim());
        var headers = grid.QuerySelectorAll("thead th").Select(th => th.TextContent.Trim()).ToList();
        return grid.QuerySelectorAll("tbody tr.e-row")[row].QuerySelectorAll("td")[headers.IndexOf(header)];
    }

    /// <summary>Batch edit of one action-table cell: double-click, type, leave the cell.</summary>
    protected async Task EditActionCellAsync<T>(IRenderedComponent<T> cut, string scope, int row, string header, string text) where T : Microsoft.AspNetCore.Components.IComponent
    {
        await ActAsync(() => ActionCell(cut, scope, row, header).DoubleClickAsync(new Microsoft.AspNetCore.Components.Web.MouseEventArgs()));
        await ActAsync(() => ActionCell(cut, scope, row, header).QuerySelector("input")!.InputAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = text }));
        await ActAsync(() => ActionCell(cut, scope, row, header).FocusOutAsync(new Microsoft.AspNetCore.Components.Web.FocusEventArgs()));
    }

    /// <summary>Waits until the server holds what the check reads back.</summary>
    protected static async Task<T> EventuallyAsync<T>(Func<Task<T>> read, Func<T, bool> done)
    {
        var until = DateTime.UtcNow + Wait;
        while (true)
        {
            var value = await read();
            if (done(value) || DateTime.UtcNow > until) return value;
            await Task.Delay(100);
        }
    }
}
