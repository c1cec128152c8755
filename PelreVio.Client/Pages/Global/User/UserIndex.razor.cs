/*
 * Lists all users in a paged grid and sends the viewer to the edit or create pages.
 * OnInitializedAsync reads the management and create permissions, then loads the full user list
 * that the grid uses as its data source. Clicking a row outside the edit column, or pressing the
 * edit command button, leads to NavigateToUserEdit. The grid's delete command runs through
 * RowDeleting, which deletes through the API before the grid may remove rows. The two permission
 * flags decide whether the add button, the command column and grid deletion appear.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client.Services;
using PelreVio.DTO.Global;
using Syncfusion.Blazor.Grids;

namespace PelreVio.Client.Pages.Global.User;

[Route("/user")]
[UserIndex.InteractiveAutoRenderMode]
public class UserIndex : ComponentBase
{
    /// <summary>
    /// These Uids are shared between the columns built in BuildRenderTree and the checks in the
    /// click handlers. Renaming only one side makes those clicks fall through.
    /// </summary>
    private const string EditColumnUid = "cEdit";
    private const string EditButtonUid = "btnEdit";

    [Inject]
    private IPermissionService PermissionService { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private ISmartAPI SmartApi { get; set; } = default!;

    /// <summary>
    /// Null until OnInitializedAsync has fetched it, and Blazor renders once while that load is
    /// awaited, so the first render gives the grid no data.
    /// </summary>
    private List<ApplicationUserDto> UserList { get; set; }
    /// <summary>
    /// Empty means no alert; only RowDeleting sets a message.
    /// </summary>
    private string errorMessage = string.Empty;

    private bool hasWritePermissions = false;
    private bool hasCreatePermissions = false;

    protected override async Task OnInitializedAsync()
    {
        hasWritePermissions = await PermissionService.HasPermissionAsync(
            PermissionLevelEnum.Write,
            PermissionEnum.UserManagement
        );
        hasCreatePermissions = await PermissionService.HasPermissionAsync(
            PermissionLevelEnum.Write,
            PermissionEnum.UserCreate
        );
        // ToList gives a separate mutable list, which RowDeleting removes deleted users from.
        UserList = (await SmartApi.UserAllAsync()).ToList();
    }

    private async Task OnRecordClick(RecordClickEventArgs<ApplicationUserDto> args)
    {
        // Clicks inside the edit column are skipped so that its buttons act alone: the edit button
        // through CommandClick, the delete button through the grid's delete flow.
        if (args.Column.Uid != EditColumnUid)
        {
            NavigateToUserEdit(args.RowData.Id);
        }
    }

    private async Task CommandClick(CommandClickEventArgs<ApplicationUserDto> args)
    {
        // Only the edit button is matched here. The delete button has no Uid and reaches
        // RowDeleting through the grid instead.
        if (args.CommandColumn.Uid == EditButtonUid)
        {
            NavigateToUserEdit(args.RowData.Id);
        }
    }

    /// <summary>
    /// Cancels the grid's delete up front and allows it again as soon as any API delete succeeds.
    /// Each record is deleted separately. For example, with two rows where the first call fails and
    /// the second succeeds, Cancel ends false, the second user leaves UserList, and errorMessage
    /// holds the first failure's message.
    /// </summary>
    private async Task RowDeleting(RowDeletingEventArgs<ApplicationUserDto> args)
    {
        args.Cancel = true;
        foreach (var user in args.Datas)
        {
            try
            {
                await SmartApi.UserDELETEAsync(user.Id);
                UserList.Remove(user);
                args.Cancel = false;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
        }
    }

    public void NavigateToUserEdit(string userId)
    {
        // forceLoad false keeps navigation inside the Blazor router without a full page reload,
        // and replace false adds a history entry so Back returns to this list.
        NavigationManager.NavigateTo($"/user/{userId}", forceLoad: false, replace: false);
    }

    public void NavigateToAddUser()
    {
        NavigationManager.NavigateTo("/user/create", forceLoad: false, replace: false);
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h2>User</h2>");

        // The add button is rendered only for viewers who hold create permission.
        if (hasCreatePermissions)
        {
            builder.OpenElement(1, "button");
            builder.AddAttribute(2, "class", "btn btn-primary mb-3");
            builder.AddAttribute(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, NavigateToAddUser));
            builder.AddMarkupContent(4, "<i class=\"bi bi-plus-lg\"></i> Add User\r\n    ");
            builder.CloseElement();
        }

        if (errorMessage != string.Empty)
        {
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", "alert alert-danger");
            builder.OpenElement(7, "h4");
            builder.AddContent(8, errorMessage);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenComponent<SfGrid<ApplicationUserDto>>(9);
        builder.AddComponentParameter(10, "DataSource", UserList);
        builder.AddComponentParameter(11, "AllowPaging", true);
        builder.AddComponentParameter(12, "AllowSelection", true);
        builder.AddAttribute(13, "ChildContent", (RenderFragment)(gridBuilder =>
        {
            gridBuilder.OpenComponent<GridEvents<ApplicationUserDto>>(14);
            gridBuilder.AddComponentParameter(15, "CommandClicked", EventCallback.Factory.Create<CommandClickEventArgs<ApplicationUserDto>>(this, CommandClick));
            gridBuilder.AddComponentParameter(16, "OnRecordClick", EventCallback.Factory.Create<RecordClickEventArgs<ApplicationUserDto>>(this, OnRecordClick));
            gridBuilder.AddComponentParameter(17, "RowDeleting", EventCallback.Factory.Create<RowDeletingEventArgs<ApplicationUserDto>>(this, RowDeleting));
            gridBuilder.CloseComponent();
            gridBuilder.AddMarkupContent(18, "\r\n    ");

            gridBuilder.OpenComponent<GridEditSettings>(19);
            // Adding and editing happen on separate pages through navigation, so the grid itself
            // offers only deletion, and only with write permission.
            gridBuilder.AddComponentParameter(20, "AllowAdding", false);
            gridBuilder.AddComponentParameter(21, "AllowEditing", false);
            gridBuilder.AddComponentParameter(22, "AllowDeleting", hasWritePermissions);
            gridBuilder.AddComponentParameter(23, "Mode", EditMode.Normal);
            gridBuilder.CloseComponent();
            gridBuilder.AddMarkupContent(24, "\r\n    ");

            gridBuilder.OpenComponent<GridColumns>(25);
            gridBuilder.AddAttribute(26, "ChildContent", (RenderFragment)(columnsBuilder =>
            {
                columnsBuilder.OpenComponent<GridColumn>(27);
                columnsBuilder.AddComponentParameter(28, "Field", "Id");
                columnsBuilder.AddComponentParameter(29, "HeaderText", "Role ID");
                // The hidden Id column is the key the grid uses to identify the records it hands
                // to RowDeleting.
                columnsBuilder.AddComponentParameter(30, "IsPrimaryKey", true);
                columnsBuilder.AddComponentParameter(31, "Visible", false);
                columnsBuilder.CloseComponent();
                columnsBuilder.AddMarkupContent(32, "\r\n        ");

                columnsBuilder.OpenComponent<GridColumn>(33);
                columnsBuilder.AddComponentParameter(34, "Field", "UserName");
                columnsBuilder.AddComponentParameter(35, "HeaderText", "User Name");
                columnsBuilder.CloseComponent();
                columnsBuilder.AddMarkupContent(36, "\r\n        ");

                columnsBuilder.OpenComponent<GridColumn>(37);
                columnsBuilder.AddComponentParameter(38, "Field", "Email");
                columnsBuilder.AddComponentParameter(39, "HeaderText", "Email");
                columnsBuilder.CloseComponent();
                columnsBuilder.AddMarkupContent(40, "\r\n        ");

                columnsBuilder.OpenComponent<GridColumn>(41);
                columnsBuilder.AddComponentParameter(42, "HeaderText", "Companies");
                columnsBuilder.CloseComponent();

                // The command column exists only with write permission. Its Uid is what
                // OnRecordClick checks to skip clicks on its buttons.
                if (hasWritePermissions)
                {
                    columnsBuilder.OpenComponent<GridColumn>(43);
                    columnsBuilder.AddComponentParameter(44, "Uid", EditColumnUid);
                    columnsBuilder.AddComponentParameter(45, "HeaderText", "Edit");
                    columnsBuilder.AddComponentParameter(46, "Width", "100");
                    columnsBuilder.AddComponentParameter(47, "AllowEditing", false);
                    columnsBuilder.AddAttribute(48, "ChildContent", (RenderFragment)(columnBuilder =>
                    {
                        columnBuilder.OpenComponent<GridCommandColumns>(49);
                        columnBuilder.AddAttribute(50, "ChildContent", (RenderFragment)(commandsBuilder =>
                        {
                            commandsBuilder.OpenComponent<GridCommandColumn>(51);
                            // Type None gives a plain button whose only effect is the
                            // CommandClicked event, which CommandClick matches by this Uid.
                            commandsBuilder.AddComponentParameter(52, "Type", CommandButtonType.None);
                            commandsBuilder.AddComponentParameter(53, "Uid", EditButtonUid);
                            commandsBuilder.AddComponentParameter(54, "ButtonOption", new CommandButtonOptions { IconCss = "e-icons e-edit", CssClass = "e-flat" });
                            commandsBuilder.CloseComponent();
                            commandsBuilder.AddMarkupContent(55, "\r\n                    ");

                            commandsBuilder.OpenComponent<GridCommandColumn>(56);
                            // The built-in Delete type starts the grid's delete flow, which raises
                            // RowDeleting before any row is removed.
                            commandsBuilder.AddComponentParameter(57, "Type", CommandButtonType.Delete);
                            commandsBuilder.AddComponentParameter(58, "ButtonOption", new CommandButtonOptions { IconCss = "e-icons e-delete", CssClass = "e-flat" });
                            commandsBuilder.CloseComponent();
                        }));
                        columnBuilder.CloseComponent();
                    }));
                    columnsBuilder.CloseComponent();
                }
            }));
            gridBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Gives UserIndex the InteractiveAuto render mode through the attribute on the class, so the
    /// grid's click and delete events reach these handlers.
    /// </summary>
    private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
    }
}
