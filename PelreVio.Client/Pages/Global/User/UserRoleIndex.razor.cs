/*
 * Shows one user's role assignments in a Syncfusion grid, rendered from code. The grid reads and
 * edits rows through a SfDataManager with the RoleUserAdapter custom adaptor. The user id is
 * passed in AdditionalParams, the grid's query, which is filled in OnInitializedAsync. Companies
 * and roles loaded from the API feed two foreign-key columns that show names instead of ids. Rows
 * can be added through a dialog and deleted through a command column, but not edited. Load errors
 * appear in an alert.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.DTO.Global;
using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;
using Syncfusion.Blazor.Grids;

namespace PelreVio.Client.Pages.Global.User;


[Authorize]
[UserRoleIndex.InteractiveAutoRenderModeAttribute]
public class UserRoleIndex : ComponentBase
{
    [Parameter]
    public string UserId { get; set; } = default!;

    [Inject]
    private ISmartAPI SmartApi { get; set; } = default!;

    /// <summary>
    /// Key under which OnInitializedAsync adds UserId to the grid query.
    /// </summary>
    public const string ParamUserId = "UserId";

    /// <summary>
    /// Passed to the grid as its Query; the user id parameter is added once during initialization.
    /// </summary>
    public Query AdditionalParams = new Query();

    /// <summary>
    /// Set by the reference capture when the grid renders; null before that.
    /// </summary>
    private SfGrid<RoleUserDto>? datagrid;

    /// <summary>
    /// Null until loaded, so the foreign columns get a null data source on renders before then.
    /// </summary>
    private List<CompanyDto>? companies;
    private List<RoleDto>? roles;
    private string errorMessage = string.Empty;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>Permissions</h3>");

        if (errorMessage != string.Empty)
        {
            builder.OpenElement(1, "div");
            builder.AddAttribute(2, "class", "alert alert-danger");
            builder.OpenElement(3, "h4");
            builder.AddContent(4, errorMessage);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "style", "margin-bottom: 30px;");

        builder.OpenComponent<SfGrid<RoleUserDto>>(7);
        builder.AddComponentParameter(8, "Query", AdditionalParams);
        builder.AddComponentParameter(9, "Toolbar", new List<string> { "Add" });
        builder.AddComponentParameter(10, "AllowPaging", false);
        builder.AddComponentParameter(11, "AllowSelection", true);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(grid =>
        {
            grid.OpenComponent<SfDataManager>(13);
            grid.AddComponentParameter(14, "Key", UserId);
            // The adaptor type together with CustomAdaptor sends the grid's data requests to
            // RoleUserAdapter.
            grid.AddComponentParameter(15, "AdaptorInstance", typeof(RoleUserAdapter));
            grid.AddComponentParameter(16, "Adaptor", Adaptors.CustomAdaptor);
            grid.CloseComponent();

            grid.OpenComponent<GridEditSettings>(17);
            grid.AddComponentParameter(18, "AllowAdding", true);
            // Editing is off, and deletes come from the command column, so the dialog mode only
            // serves adding.
            grid.AddComponentParameter(19, "AllowEditing", false);
            grid.AddComponentParameter(20, "AllowDeleting", true);
            grid.AddComponentParameter(21, "Mode", EditMode.Dialog);
            grid.CloseComponent();

            grid.OpenComponent<GridColumns>(22);
            grid.AddAttribute(23, "ChildContent", (RenderFragment)(columns =>
            {
                columns.OpenComponent<GridColumn>(24);
                columns.AddComponentParameter(25, "Field", "RoleUserId");
                columns.AddComponentParameter(26, "HeaderText", "ID");
                // The hidden RoleUserId is the row identity the grid uses for deletes.
                columns.AddComponentParameter(27, "IsPrimaryKey", true);
                columns.AddComponentParameter(28, "Visible", false);
                columns.CloseComponent();

                // Example: a row whose CompanyId matches a CompanyDto shows that company's Name,
                // and a RoleId shows the matching RoleDto's Ident.
                RenderForeignColumn(columns, 29, "CompanyId", "Company", "Name", companies);
                RenderForeignColumn(columns, 30, "RoleId", "Role", "Ident", roles);

                columns.OpenComponent<GridColumn>(31);
                columns.AddComponentParameter(32, "Field", "ValidityFrom");
                columns.AddComponentParameter(33, "HeaderText", "Validity from");
                columns.CloseComponent();

                columns.OpenComponent<GridColumn>(34);
                columns.AddComponentParameter(35, "Field", "ValidityTo");
                columns.AddComponentParameter(36, "HeaderText", "Validity to");
                columns.CloseComponent();

                columns.OpenComponent<GridColumn>(37);
                columns.AddComponentParameter(38, "HeaderText", "Delete");
                columns.AddComponentParameter(39, "Width", "100");
                columns.AddComponentParameter(40, "AllowEditing", false);
                columns.AddAttribute(41, "ChildContent", (RenderFragment)(column =>
                {
                    column.OpenComponent<GridCommandColumns>(42);
                    column.AddAttribute(43, "ChildContent", (RenderFragment)(commands =>
                    {
                        commands.OpenComponent<GridCommandColumn>(44);
                        commands.AddComponentParameter(45, "Type", CommandButtonType.Delete);
                        commands.AddComponentParameter(46, "ButtonOption", new CommandButtonOptions { IconCss = "e-icons e-delete", CssClass = "e-flat" });
                        commands.CloseComponent();
                    }));
                    column.CloseComponent();
                }));
                columns.CloseComponent();
            }));
            grid.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(47, value => datagrid = (SfGrid<RoleUserDto>)value);
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// The region lets both calls reuse sequences 0 to 4. TValue is inferred from the list passed
    /// in, so one helper serves both CompanyDto and RoleDto.
    /// </summary>
    private static void RenderForeignColumn<TValue>(RenderTreeBuilder builder, int sequence, string field, string headerText, string foreignKeyValue, IEnumerable<TValue>? dataSource)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<GridForeignColumn<TValue>>(0);
        builder.AddComponentParameter(1, "Field", field);
        builder.AddComponentParameter(2, "HeaderText", headerText);
        builder.AddComponentParameter(3, "ForeignKeyValue", foreignKeyValue);
        builder.AddComponentParameter(4, "ForeignDataSource", dataSource);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override async Task OnInitializedAsync()
    {
        // Added before the first await, so the query already carries the user id when the grid
        // first renders and asks for data.
        AdditionalParams.AddParams(ParamUserId, UserId);
        try
        {
            // Both loads share one try block, so a failed company load skips the role load and
            // only the message is shown.
            companies = (await SmartApi.CompanyAllAsync()).ToList();
            roles = (await SmartApi.RoleAllAsync()).ToList();
            // Refresh reloads rows so the foreign columns can resolve names once companies and
            // roles are present; a grid not rendered yet gets them when it first renders.
            if (datagrid is not null)
            {
                await datagrid.Refresh();
            }
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
        }
    }

    private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
    {
        /// <summary>
        /// Applied to the component class above, this selects the InteractiveAuto render mode.
        /// </summary>
        public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
    }
}
