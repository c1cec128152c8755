/*
 * Renders an editor for one role, found by the route's RoleId. At initialization it loads the
 * role, the full permission list, this role's permission rows and the current user's permissions
 * in parallel. It then draws the role name and a Syncfusion tree grid with one switch column per
 * permission level. Turning a switch on posts a new role-permission row, and turning it off clears
 * one flag bit on an existing row and puts that row back. Renaming the role puts the whole role.
 * Any save that throws stores its message in errorMessage, which renders as an alert.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client.Services;
using PelreVio.DTO.Global;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.TreeGrid;
using System.Linq.Expressions;

namespace PelreVio.Client.Pages.Global.Permissions
{
    /// <summary>
    /// The int constraint means only integer segments match this page, and the value is bound to
    /// RoleId.
    /// </summary>
    [Route("/role/{RoleId:int}")]
    [RoleEdit.InteractiveAutoRenderModeAttribute]
    public class RoleEdit : ComponentBase
    {
        [Inject]
        IPermissionService PermissionService { get; set; }

        [Inject]
        ISmartAPI SmartApi { get; set; }

        [Parameter]
        public int RoleId { get; set; }

        /// <summary>
        /// Starts as an empty object so renders that run before the role has loaded still have a
        /// role to read Ident from.
        /// </summary>
        RoleDto roleDto { get; set; } = new RoleDto();

        /// <summary>
        /// A flat list that the grid turns into a tree through PermissionId and ParentId. It is
        /// null until OnInitializedAsync has finished loading.
        /// </summary>
        List<PermissionDto> permissions { get; set; }

        /// <summary>
        /// Level is a flag set. One permission can have several rows here, because AddPermission
        /// adds a separate row for each level switched on.
        /// </summary>
        List<RolePermissionDto> rolePermissions { get; set; }

        bool hasWritePermissions { get; set; }

        /// <summary>
        /// Permissions of the signed-in user. Each entry keeps one level value per company in
        /// LevelByCompany, and HasGrantPermission reads those values.
        /// </summary>
        List<MaxPermission> userPermissions { get; set; }

        private string errorMessage = string.Empty;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // When a switch is disabled but on, this style keeps it blue, so read-only users can
            // still see which levels are granted.
            builder.AddMarkupContent(0, "<style>\r\n    .e-switch-wrapper.e-switch-disabled .e-switch-inner .e-switch-on {\r\n        background-color: #0d6efd !important;\r\n    }\r\n\r\n</style>\r\n");
            builder.AddMarkupContent(1, "<h3>Role</h3>\r\n");

            // A failed save shows its error above the form.
            if (errorMessage != string.Empty)
            {
                builder.OpenElement(81, "div");
                builder.AddAttribute(82, "class", "alert alert-danger");
                builder.AddContent(83, errorMessage);
                builder.CloseElement();
            }

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "col-lg-6 control-section");
            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "content-wrapper");
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "row");

            builder.OpenElement(8, "div");
            builder.AddAttribute(9, "class", "form-group");
            builder.AddAttribute(10, "style", "margin-bottom: 40px;");
            // Only users with Write on RoleManagement get an input for the name; everyone else
            // sees it as a heading.
            if (hasWritePermissions)
            {
                builder.AddMarkupContent(11, "<label for=\"roleName\">Name</label>\r\n");
                builder.OpenComponent<InputText>(12);
                builder.AddComponentParameter(13, "class", "form-control");
                builder.AddComponentParameter(14, nameof(InputText.Value), roleDto.Ident);
                // Every value the input commits is written to Ident and saved at once through
                // UpdateRole.
                builder.AddComponentParameter(15, nameof(InputText.ValueChanged), EventCallback.Factory.Create<string>(this, async value =>
                {
                    roleDto.Ident = value;
                    await UpdateRole(roleDto);
                }));
                // InputText uses this expression to identify the bound field.
                builder.AddComponentParameter(16, nameof(InputText.ValueExpression), (Expression<Func<string>>)(() => roleDto.Ident));
                builder.CloseComponent();
            }
            else
            {
                builder.OpenElement(17, "h5");
                builder.AddContent(18, roleDto.Ident);
                builder.CloseElement();
            }
            builder.CloseElement();

            // Read-only tree of all permissions. Grants change only through the switches the
            // column templates render.
            builder.OpenComponent<SfTreeGrid<PermissionDto>>(20);
            builder.AddComponentParameter(21, "AllowPaging", true);
            builder.AddComponentParameter(22, "DataSource", permissions);
            builder.AddComponentParameter(23, "IdMapping", "PermissionId");
            builder.AddComponentParameter(24, "ParentIdMapping", "ParentId");
            builder.AddComponentParameter(25, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                // Grid editing is switched off completely, so cells can't be edited inline.
                gridBuilder.OpenComponent<TreeGridEditSettings>(26);
                gridBuilder.AddComponentParameter(27, "AllowAdding", false);
                gridBuilder.AddComponentParameter(28, "AllowEditing", false);
                gridBuilder.AddComponentParameter(29, "AllowDeleting", false);
                gridBuilder.AddComponentParameter(30, "Mode", EditMode.Cell);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<TreeGridColumns>(32);
                gridBuilder.AddAttribute(33, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<TreeGridColumn>(34);
                    columnsBuilder.AddComponentParameter(35, "Field", "Ident");
                    columnsBuilder.AddComponentParameter(36, "AllowEditing", false);
                    columnsBuilder.AddComponentParameter(37, "HeaderText", "Ident");
                    columnsBuilder.AddComponentParameter(38, "Width", "250");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<TreeGridColumn>(40);
                    columnsBuilder.AddComponentParameter(41, "Field", "Read");
                    columnsBuilder.AddComponentParameter(42, "HeaderText", "Read");
                    // The Read switch can only be toggled by a user who holds GrantRead on that
                    // permission. The grant columns below need their own level to toggle.
                    columnsBuilder.AddAttribute(43, "Template", PermissionTemplate(PermissionLevelEnum.Read, PermissionLevelEnum.GrantRead));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<TreeGridColumn>(52);
                    columnsBuilder.AddComponentParameter(53, "Field", "Write");
                    columnsBuilder.AddComponentParameter(54, "HeaderText", "Write");
                    columnsBuilder.AddAttribute(55, "Template", PermissionTemplate(PermissionLevelEnum.Write, PermissionLevelEnum.GrantWrite));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<TreeGridColumn>(64);
                    columnsBuilder.AddComponentParameter(65, "Field", "GrantRead");
                    columnsBuilder.AddComponentParameter(66, "HeaderText", "Grant Read");
                    columnsBuilder.AddAttribute(67, "Template", PermissionTemplate(PermissionLevelEnum.GrantRead, PermissionLevelEnum.GrantRead));
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<TreeGridColumn>(76);
                    columnsBuilder.AddComponentParameter(77, "Field", "GrantWrite");
                    columnsBuilder.AddComponentParameter(78, "HeaderText", "Grant Write");
                    columnsBuilder.AddAttribute(79, "Template", PermissionTemplate(PermissionLevelEnum.GrantWrite, PermissionLevelEnum.GrantWrite));
                    columnsBuilder.CloseComponent();
                }));
                gridBuilder.CloseComponent();
            }));
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Builds the cell template for one level column. The grid passes each row as an untyped
        /// context, so the row is cast back to PermissionDto.
        /// </summary>
        private RenderFragment<object> PermissionTemplate(PermissionLevelEnum level, PermissionLevelEnum grantLevel)
        {
            return context => templateBuilder =>
            {
                var item = context as PermissionDto;
                if (item.PermissionType != PermissionTypeEnum.Category)
                {
                    // The switch is on if any row for this permission has the bit. For example, a
                    // row with Level Read|Write turns on both the Read and the Write switch.
                    var isChecked = rolePermissions.Any(rp => rp.PermissionId == item.PermissionId && rp.Level.HasFlag(level));
                    // PermissionId is cast directly to PermissionEnum, so the ids must match the
                    // enum values. The switch is editable only when the user can write roles and
                    // can also grant this level.
                    var disabled = !hasWritePermissions || !HasGrantPermission(grantLevel, (PermissionEnum)item.PermissionId);

                    templateBuilder.OpenComponent<SfSwitch<bool>>(0);
                    templateBuilder.AddComponentParameter(1, "Disabled", disabled);
                    templateBuilder.AddComponentParameter(2, "Checked", isChecked);
                    // The lambda captures this row and level, so each switch saves its own
                    // permission.
                    templateBuilder.AddComponentParameter(3, "CheckedChanged", EventCallback.Factory.Create<bool>(this, e => CheckedChanged(e, item, level)));
                    templateBuilder.CloseComponent();
                }
                else
                {
                    // Category rows have no switch. Instead they show how many permissions below
                    // them hold this level.
                    var count = CountPermissionsRecursive(item, level);

                    templateBuilder.OpenElement(4, "span");
                    templateBuilder.AddAttribute(5, "class", "badge text-bg-light");
                    templateBuilder.AddContent(6, count);
                    templateBuilder.CloseElement();
                }
            };
        }

        protected override async Task OnInitializedAsync()
        {

            await base.OnInitializedAsync();

            // The calls are started without awaiting so they run concurrently. Only
            // HasPermissionAsync is awaited before the join.
            var roleDtoTask = SmartApi.RoleGETAsync(RoleId);
            var permissionTask = SmartApi.PermissionAllAsync();
            var rolePermissionTask = SmartApi.RolePermissionAllAsync(RoleId);
            var userPermissionTask = PermissionService.GetPermissionsAsync();
            hasWritePermissions = await PermissionService.HasPermissionAsync(PermissionLevelEnum.Write, PermissionEnum.RoleManagement);

            // Any failed load throws out of initialization, because there is no catch here.
            await Task.WhenAll(
                permissionTask,
                rolePermissionTask,
                roleDtoTask,
                userPermissionTask
                );


            // The tasks have already completed, so these awaits only unwrap their results.
            roleDto = await roleDtoTask;

            permissions = (await permissionTask).ToList();

            rolePermissions = (await rolePermissionTask).ToList();

            userPermissions = (await userPermissionTask).ToList();


        }

        public bool HasGrantPermission(PermissionLevelEnum level, PermissionEnum permission)
        {
            // Matches the permission id, then any company value containing the flag. For example,
            // GrantWrite in one company is enough.
            return userPermissions.Any(p => p.PermissionId == (int)permission && p.LevelByCompany.Any(l => l.Value.HasFlag(level)));
        }

        private async Task CheckedChanged(bool newValue, PermissionDto permission, PermissionLevelEnum type)
        {

            if (newValue)
            {
                await AddPermission(permission, type);
            }
            else
            {
                await RemovePermission(permission, type);
            }


        }

        private async Task RemovePermission(PermissionDto permission, PermissionLevelEnum type)
        {
            RolePermissionDto? item = null;
            try
            {

                // Only the first row carrying the bit is changed, even if several rows have it.
                item = rolePermissions.FirstOrDefault(rp => rp.PermissionId == permission.PermissionId && rp.Level.HasFlag(type));

                if (item != null)
                {
                    // Clears the bit locally before saving. For example, Read|Write minus Write
                    // leaves Read. A row whose Level reaches zero stays in the list.
                    item.Level &= ~type;

                    // The whole row is sent with its new Level, under its own RolePermissionId.
                    await SmartApi.RolePermissionPUTAsync(item.RolePermissionId, item);

                }
            }
            catch (Exception ex)
            {
                // The server still grants the level, so the bit is set again and the error shows.
                if (item != null)
                {
                    item.Level |= type;
                }
                errorMessage = ex.Message;
            }
        }

        private async Task AddPermission(PermissionDto permission, PermissionLevelEnum type)
        {

            try
            {
                // A new row is created that holds only this level; existing rows for the
                // permission are not changed.
                var newPermDto = await SmartApi.RolePermissionPOSTAsync(new RolePermissionDto()
                {
                    PermissionId = permission.PermissionId,
                    RoleId = RoleId,
                    Level = type
                });

                // The row the server returns is added to the list so the switch and the category
                // counts reflect the grant on the next render.
                if (newPermDto != null)
                {
                    rolePermissions.Add(newPermDto);
                }


            }
            catch (Exception ex)
            {
                // When the post fails, nothing is added locally, so the switch shows off again on
                // the next render.
                errorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Walks the flat list starting from a category. Each non-category child adds 1 if any of
        /// its role rows has the bit, and each child category adds its own count. For example, two
        /// granted leaves plus a subcategory with one granted leaf gives 3.
        /// </summary>
        private int CountPermissionsRecursive(PermissionDto permission, PermissionLevelEnum typ)
        {
            // Children are found by scanning the whole list for a matching ParentId, so each
            // category cell rescans it for every level column.
            var children = permissions.Where(p => p.ParentId == permission.PermissionId).ToList();
            var count = 0;
            foreach (var child in children)
            {
                if (child.PermissionType != PermissionTypeEnum.Category)
                {
                    count += rolePermissions.Any(rp => rp.PermissionId == child.PermissionId && rp.Level.HasFlag(typ)) ? 1 : 0;
                }
                else
                {
                    count += CountPermissionsRecursive(child, typ);
                }
            }
            return count;

        }

        private async Task UpdateRole(RoleDto item)
        {
            try
            {
                // The role is sent to the route's RoleId, whatever id the object itself holds.
                await SmartApi.RolePUTAsync(RoleId, item);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

        }

        /// <summary>
        /// Puts this page into the InteractiveAuto render mode through an attribute declared inside
        /// the class.
        /// </summary>
        private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
        }


    }
}
