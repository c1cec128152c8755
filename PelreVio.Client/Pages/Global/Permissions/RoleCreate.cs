/*
 * A Blazor page at /role/create/ for signed-in users. It posts the bound Role to the API and, when
 * that succeeds, opens the created role's page. If it fails, the exception's message is shown
 * instead.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;

using PelreVio.DTO.Global;

using System.ComponentModel.DataAnnotations;

namespace PelreVio.Client.Pages.Global.Permissions;

[Route("/role/create/")]
[Authorize]
public partial class RoleCreate: ComponentBase
{
    [Inject]
    private NavigationManager navManager { get; set; } = default!;

    [Inject]
    private ISmartAPI SmartApi { get; set; } = default!;

    private RoleDto Role { get; set; } = new RoleDto();

    private string errorMessage = string.Empty;

    private async Task HandleCreateRole()
    {
        try
        {
            var roleDto = await SmartApi.RolePOSTAsync(Role);
            navManager.NavigateTo($"/role/{roleDto!.RoleId}", false, false);
        }
        catch (Exception ex)
        {
            // On failure the user stays on the form: errorMessage gets the exception text, and
            // Role still holds what they entered.
            errorMessage = ex.Message;
        }
    }

    private void BackToList()
    {
        navManager.NavigateTo($"/role/", false, false);
    }
}
