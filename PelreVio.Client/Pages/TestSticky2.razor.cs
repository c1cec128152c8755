/*
 * A test page at /teststicky2 that turns a JavaScript fixed-column mode on and off. Turning it on
 * stores the reference returned by fixedColumnManager.initialize. Turning it off, or disposing the
 * page, passes that reference to fixedColumnManager.cleanup and then releases it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace PelreVio.Client.Pages;

[Route("/teststicky2")]
public partial class TestSticky2 : ComponentBase, IAsyncDisposable
{
    [Inject]
    private IJSRuntime JSRuntime { get; set; } = default!;

    private IJSObjectReference? _handlers;

    private bool IsFixedMode { get; set; }

    private async Task ToggleFixed()
    {
        IsFixedMode = !IsFixedMode;
        if (IsFixedMode)
        {
            _handlers = await JSRuntime.InvokeAsync<IJSObjectReference>(
              "fixedColumnManager.initialize");
        }
        else if (_handlers != null)
        {
            await JSRuntime.InvokeVoidAsync("fixedColumnManager.cleanup", _handlers);
            await _handlers.DisposeAsync();
            // Setting the reference to null stops DisposeAsync from running cleanup again on
            // handlers that are already released.
            _handlers = null;
        }
    }

    public async ValueTask DisposeAsync()
    {
        if (_handlers != null)
        {
            await JSRuntime.InvokeVoidAsync("fixedColumnManager.cleanup", _handlers);
            await _handlers.DisposeAsync();
        }
    }
}
