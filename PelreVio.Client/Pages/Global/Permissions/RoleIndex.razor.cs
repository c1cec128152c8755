/*
 * Code-behind for a role list: on startup it checks write permission for role management, then
 * loads every role into a list. Clicking a row cell outside the edit column and clicking the edit
 * command button both open that role's edit page by its id. Row deletion is always cancelled.
 */
using PelreVio.Client.Services;
using PelreVio.DTO.Global;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;

namespace PelreVio.Client.Pages.Global.Permissions
{
    public partial class RoleIndex
    {
        [Inject] private IPermissionService PermissionService { get; set; } = null!;
        [Inject] private NavigationManager NavigationManager { get; set; } = null!;
        [Inject] private ISmartAPI SmartApi { get; set; } = null!;
        private List<RoleDto> roles { get; set; } = null!;

        private bool hasWritePermissions { get; set; } = false;

        protected override async Task OnInitializedAsync()
        {
            // Blazor can render as soon as this await yields, so `roles` is still null during that
            // first render.
            hasWritePermissions = await PermissionService.HasPermissionAsync(PermissionLevelEnum.Write, PermissionEnum.RoleManagement);

            roles = (await SmartApi.RoleAllAsync()).ToList();
        }

        private async Task OnRecordClick(RecordClickEventArgs<RoleDto> args)
        {
            // Clicks in the edit column are skipped here so that `CommandClick` alone handles them
            // and navigation is not triggered twice.
            if (args.Column.Uid != EditColumnUid)
            {
                NavigateToRoleEdit(args.RowData.RoleId);
            }
        }
        private async Task CommandClick(CommandClickEventArgs<RoleDto> args)
        {
            if (args.CommandColumn.Uid == EditButtonUid)
            {
                NavigateToRoleEdit(args.RowData.RoleId);
            }
        }
        private async Task RowDeleting(RowDeletingEventArgs<RoleDto> args)
        {
            // Cancelling stops the grid from removing the row, so deletion never happens from this
            // page.
            args.Cancel = true;
        }
        public void NavigateToRoleEdit(int roleId)
        {
            // For example, roleId 7 gives "/role/7". With forceLoad false the navigation stays
            // client-side, with no full page reload.
            NavigationManager.NavigateTo("/role/" + roleId.ToString(), forceLoad: false);
        }
        public void NavigateToAddRole()
        {
            NavigationManager.NavigateTo("/role/create", forceLoad: false);
        }
        
        private const string EditColumnUid = "cEdit";
        private const string EditButtonUid = "btnEdit";
    }
}
