/*
 * Starts the WebAssembly client. It registers authorization with a cascading authentication state,
 * a singleton state provider, one SmartAPI per scope whose HttpClient targets the app's base
 * address, and the shared services, then runs the host.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using PelreVio.Client;

var builder = WebAssemblyHostBuilder.CreateDefault(args);

builder.Services.AddAuthorizationCore();
builder.Services.AddCascadingAuthenticationState();
builder.Services.AddSingleton<AuthenticationStateProvider, PersistentAuthenticationStateProvider>();
builder.Services.AddScoped<ISmartAPI>(_ => new SmartAPI(new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) }));
GeneralServices.RegisterGeneralSerivces(builder.Services);

await builder.Build().RunAsync();
