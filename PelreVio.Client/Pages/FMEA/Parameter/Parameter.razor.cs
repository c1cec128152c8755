/*
 * Code-behind for a Blazor page where the user picks a parameter category from a sidebar list and
 * sees it in a table component. On initialization it loads the Fmea record for the routed id, then
 * asks the permission service whether the user may write parameter management. Selecting a list
 * item copies that item's type and locked flag into page state and pushes both to the referenced
 * table. A toolbar click whose tooltip text is "Menu" flips the sidebar flag.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Lists;
using PelreVio.Client.Services;
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Global;

namespace PelreVio.Client.Pages.FMEA.Parameter;

[Authorize]
public partial class Parameter
{
    [Parameter] public int FmeaId { get; set; }

    // Public properties
    public FmeaDto? Fmea { get; set; }
    public ParameterTypeEnum ParameterType { get; set; }
    /// <summary>
    /// Holds the Locked value of the last selected item and stays false until the first selection.
    /// </summary>
    public bool ParameterTableLocked { get; set; }
    /// <summary>
    /// Stays false until the permission check in OnInitializedAsync returns, so write access starts
    /// denied.
    /// </summary>
    public bool HasWritePermissions { get; set; }

    // Reference to the ParameterTable component for refreshing
    private ParameterTable? ParameterTableRef;

    [Inject]
    private IPermissionService PermissionService { get; set; }

    [Inject]
    private ISmartAPI SmartApi { get; set; }

    /// <summary>
    /// Component initialization - load Fmea and check permissions
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Blazor can render before this await completes, so Fmea is null in that first render.
        Fmea = await SmartApi.FmeaGETAsync(FmeaId);
        // Runs only after the Fmea fetch has finished, so the two calls happen one after the
        // other.
        HasWritePermissions = await PermissionService.HasPermissionAsync(
            PermissionLevelEnum.Write,
            PermissionEnum.ParameterManagement
        );

        await base.OnInitializedAsync();
    }

    public void Toggle(Syncfusion.Blazor.Navigations.ClickEventArgs args)
    {
        // The tooltip text must match "Menu" exactly; clicks on any other toolbar item leave the
        // sidebar unchanged.
        if (args.Item.TooltipText == "Menu")
        {
            SidebarToggle = !SidebarToggle;
        }
    }

    public bool SidebarToggle;

    /// <summary>
    /// Only the first five entries set Locked to true. The rest default to false, so selecting them
    /// refreshes the table unlocked.
    /// </summary>
    public List<listData> List = new List<listData>()
    {
        new()
        {
            Id = "1",
            Text = "Fmea5M",
            Type = ParameterTypeEnum.Fmea5M,
            Locked = true,
            IconCss = "sb-icons icon-fmea5m e-sb-icon control-icon"
        },
        new()
        {
            Id = "3",
            Text = "RiskLevel",
            Type = ParameterTypeEnum.RiskLevel,
            Locked = true,
            IconCss = "sb-icons icon-risklevel e-sb-icon control-icon"
        },
        new()
        {
            Id = "4", Text = "Team", Type = ParameterTypeEnum.Team, Locked = true,
            IconCss = "sb-icons icon-team e-sb-icon control-icon"
        },
        new()
        {
            Id = "5", Text = "ProcessType", Type = ParameterTypeEnum.ProcessType, Locked = true,
            IconCss = "sb-icons icon-processtype e-sb-icon control-icon"
        },
        new()
        {
            Id = "6", Text = "Status", Type = ParameterTypeEnum.Status, Locked = true,
            IconCss = "sb-icons icon-status e-sb-icon control-icon"
        },
        new()
        {
            Id = "7",
            Text = "LessonsLearndType",
            Type = ParameterTypeEnum.LessonsLearndType,
            IconCss = "sb-icons icon-lessonslearndtype e-sb-icon control-icon"
        },
        new()
        {
            Id = "8",
            Text = "Specification",
            Type = ParameterTypeEnum.Specification,
            IconCss = "sb-icons icon-specification e-sb-icon control-icon"
        },
        new()
        {
            Id = "9",
            Text = "MeasurementTechnique",
            Type = ParameterTypeEnum.MeasurementTechnique,
            IconCss = "sb-icons icon-measurementtechnique e-sb-icon control-icon"
        },
        new()
        {
            Id = "10", Text = "Volume", Type = ParameterTypeEnum.Volume,
            IconCss = "sb-icons icon-volume e-sb-icon control-icon"
        },
        new()
        {
            Id = "11", Text = "Interval", Type = ParameterTypeEnum.Interval,
            IconCss = "sb-icons icon-interval e-sb-icon control-icon"
        },
        new()
        {
            Id = "12",
            Text = "ControlMethod",
            Type = ParameterTypeEnum.ControlMethod,
            IconCss = "sb-icons icon-controlmethod e-sb-icon control-icon"
        },
        new()
        {
            Id = "13",
            Text = "MeasuresIfNotOk",
            Type = ParameterTypeEnum.MeasuresIfNotOk,
            IconCss = "sb-icons icon-measuresifnotok e-sb-icon control-icon"
        }
    };


    /// <summary>
    /// This is the item shape shown in the sidebar list. Id, Text and IconCss are required, so
    /// every entry must set them, while Type and Locked fall back to their defaults.
    /// </summary>
    public class listData
    {
        public required string Id { get; set; }
        public required string Text { get; set; }
        public ParameterTypeEnum Type { get; set; }

        public bool Locked { get; set; }
        public required string IconCss { get; set; }
    }

    public void OnSelect(ClickEventArgs<listData> args)
    {
        // The page state is set before the refresh, so the table receives the same values the page
        // holds.
        ParameterType = args.ItemData.Type;
        // ParameterTableRef is null until the table has rendered with its reference bound. In that
        // case the null-conditional call skips the refresh, and only the page properties change.
        ParameterTableLocked = args.ItemData.Locked;

        // Update the table with new parameters
        ParameterTableRef?.RefreshComponent(ParameterType, ParameterTableLocked);
    }
}
