/*
 * Serves the root route as a redirect page that renders only a title. After rendering, it asks the
 * authentication state provider for the current user and navigates to /fmea when signed in, or to
 * /Account/Login otherwise. It runs in the InteractiveServer render mode, set by the nested
 * attribute class.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace PelreVio.Client.Pages;

[Route("/")]
[Home.InteractiveServerRenderModeAttribute]
public class Home : ComponentBase
{
    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

    [Inject]
    private NavigationManager NavigationManager { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Home")));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // Diese Methode wird aufgerufen, wenn die Komponente initialisiert wird.
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// The firstRender flag is not checked, so every render, not only the first, repeats the
    /// authentication lookup and issues a navigation.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        // Diese Methode wird nach dem Rendern der Komponente aufgerufen.
        var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        // A missing identity counts as not authenticated, so the redirect goes to the login page.
        if (authState.User.Identity?.IsAuthenticated ?? false)
        {
            // With forceLoad false, the router handles the move inside the running app rather than
            // reloading the whole page.
            NavigationManager.NavigateTo("/fmea", forceLoad: false);
        }
        else
        {
            NavigationManager.NavigateTo("/Account/Login", forceLoad: false);
        }

        await base.OnAfterRenderAsync(firstRender);
    }

    /// <summary>
    /// Applied to the class above to select server-side interactivity.
    /// </summary>
    private sealed class InteractiveServerRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveServer;
    }
}
