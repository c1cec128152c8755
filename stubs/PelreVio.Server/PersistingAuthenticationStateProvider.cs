// Stand-in for the server's authentication state provider: hands the signed-in user to the
// WebAssembly side, where the client's PersistentAuthenticationStateProvider reads it.
using System.Security.Claims;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Server;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client;

namespace PelreVio.Server;

/// <summary>
/// The server's provider that also persists <see cref="UserInfo"/> under "UserInfo" for the
/// components that go on in WebAssembly.
/// </summary>
internal sealed class PersistingAuthenticationStateProvider : ServerAuthenticationStateProvider, IDisposable
{
    private readonly PersistentComponentState state;
    private readonly PersistingComponentStateSubscription subscription;

    public PersistingAuthenticationStateProvider(PersistentComponentState state)
    {
        this.state = state;
        subscription = state.RegisterOnPersisting(OnPersistingAsync, RenderMode.InteractiveWebAssembly);
    }

    private async Task OnPersistingAsync()
    {
        var user = (await GetAuthenticationStateAsync()).User;
        var userId = user.FindFirstValue(ClaimTypes.NameIdentifier);
        var email = user.FindFirstValue(ClaimTypes.Email);
        if (user.Identity?.IsAuthenticated == true && userId is not null && email is not null)
        {
            state.PersistAsJson(nameof(UserInfo), new UserInfo { UserId = userId, Email = email });
        }
    }

    public void Dispose() => subscription.Dispose();
}
