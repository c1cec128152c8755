using System.Net;
using System.Security.Claims;
using System.Text.RegularExpressions;
using Bunit;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;
using PelreVio.Client;
using PelreVio.DTO.Fmea;

namespace PelreVio.Tests;

/// <summary>The server stand-in run in-process, with a client signed in as the administrator.</summary>
public sealed class ServerFixture : IAsyncLifetime
{
    public const string AdminEmail = "admin@pelrevio.local";
    public const string AdminPassword = "Admin!2345";

    public WebApplicationFactory<Program> Factory { get; } = new();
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
        var form = await client.GetStringAsync("/Account/Login");
        var fields = Regex.Matches(form, "<input type=\"hidden\" name=\"([^\"]+)\" value=\"([^\"]*)\"")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        fields["Input.Email"] = email;
        fields["Input.Password"] = password;
        await client.PostAsync("/Account/Login", new FormUrlEncodedContent(fields));
        return (await client.GetAsync("/api/MaxPermission")).IsSuccessStatusCode;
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
        Services.AddSingleton(Api);
        GeneralServices.RegisterGeneralSerivces(Services);
        var auth = AddAuthorization();
        auth.SetAuthorized(ServerFixture.AdminEmail);
        auth.SetClaims(new Claim(ClaimTypes.NameIdentifier, server.AdminId));
        JSInterop.Mode = JSRuntimeMode.Loose;
        JSInterop.Setup<bool>("confirm", _ => true).SetResult(true);
    }

    protected ServerFixture Server { get; }
    protected ISmartAPI Api { get; }

    /// <summary>Runs a UI step again when a render in between replaced the element it found.</summary>
    internal static async Task ActAsync(Func<Task> step)
    {
        for (var attempt = 1; ; attempt++)
        {
            try
            {
                await step();
                return;
            }
            catch (Bunit.Rendering.UnknownEventHandlerIdException) when (attempt < 50)
            {
                await Task.Delay(50);
            }
        }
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
