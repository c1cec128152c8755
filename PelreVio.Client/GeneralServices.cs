/*
 * Registers the client's shared services in one call: localization, an in-memory cache, several
 * scoped adapters and API helpers, and the permission service bound to its interface.
 */
using PelreVio.Client.Pages.FMEA;
using PelreVio.Client.Pages.FMEA.ProcessFlow;
using PelreVio.Client.Pages.FMEA.Smart;
using static PelreVio.Client.Pages.FMEA.Parameter.ParameterTable;
using PelreVio.Client.Pages.Global.User;
using PelreVio.Client.Services;
using PelreVio.Translations;
using Microsoft.Extensions.DependencyInjection;

namespace PelreVio.Client;

public class GeneralServices
{
    /// <summary>
    /// Run this before the service provider is built; each scoped type then gets one instance per
    /// DI scope.
    /// </summary>
    public static void RegisterGeneralSerivces(IServiceCollection services)
    {
        services.AddLocalization();
        services.AddMemoryCache();
        services.AddScoped<ParameterLinkDataAdapter>();
        services.AddScoped<RoleUserAdapter>();
        services.AddScoped<SmartApiHelper>();
        services.AddScoped<ProcessFlowApiHelper>();
        services.AddScoped<ActionApiHelper>();
        // Consumers must depend on IPermissionService to receive PermissionService here.
        services.AddScoped<IPermissionService, PermissionService>();
    }
}
