/*
 * Code-behind for a Blazor table that shows and edits level-3 failure causes of an FMEA smart
 * view, together with their actions and their links to level-2 failure modes. The parent passes in
 * the lists and network links as parameters. After each API call the component changes those same
 * list instances in place, so the parent's data follows without a reload. The action modal is
 * driven by two values: a visibility flag and the level-3 id it should show.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using PelreVio.DTO.Shared;
using Microsoft.AspNetCore.Components.Authorization;
using PelreVio.DTO.Fmea;
using PelreVio.Translations;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using PelreVio.Client.Extensions;
using PelreVio.Client.Helpers;
using PelreVio.Client.Models;

namespace PelreVio.Client.Pages.FMEA.Smart;

public partial class SmartLvl3Table : ComponentBase
{
    private SmartActionModal smartActionModal;
    [Parameter]
    public int fmeaId { get; set; }
    [Parameter]
    public FmeaDto Fmea { get; set; }
    [Inject]
    private IStringLocalizer<GlobalTranslations> Localizer { get; set; }
    [Parameter]
    public List<ProcessFlowItemDto> processFlowList { get; set; }
    [Parameter]
    public List<Lvl1FailureEffectDto> lvl1FailureEffectList { get; set; }
    [Parameter]
    public List<Lvl2FailureModeDto> lvl2FailureModeList { get; set; }
    [Parameter]
    public List<Lvl3FailureCauseDto> lvl3FailureCauseList { get; set; }
    [Parameter]
    public List<NetworkLvl1Lvl2Dto> lvl1lvl2Network { get; set; }
    [Parameter]
    public List<NetworkLvl2Lvl3Dto> lvl2lvl3Network { get; set; }
    [Parameter]
    public ObservableCollection<ActionDto> actionList { get; set; }
    [Parameter]
    public ParameterCollectionDto parameter { get; set; }
    [Parameter]
    public SmartViewConfigDto smartViewConfig { get; set; }
    [Parameter]
    public bool lvl2StickyModeActive { get; set; }
    [Parameter]
    public bool hasWritePermissions { get; set; }
    private bool ActionModalVisibility { get; set; } = false;
    /// <summary>
    /// Level-3 id whose actions the modal shows; null until an action or a new action set selects
    /// one.
    /// </summary>
    private int? ActionModalLvl3Id { get; set; } = null;
    /// <summary>
    /// Opens the modal for the action's level-3 cause. The modal is only refreshed and re-rendered
    /// when the smartActionModal reference is set.
    /// </summary>
    private async Task ActionShowModal(ActionDto action)
    {
        ActionModalVisibility = true;
        ActionModalLvl3Id = action.Level3Id;
        if (smartActionModal != null)
        {
            await smartActionModal.Refresh();
            smartActionModal.StateChanged();
        }
    }
    /// <summary>
    /// Creates the preventive and detection actions for the cause and appends each returned action
    /// to actionList, doing nothing when actionList is null. It then opens the modal on that cause.
    /// </summary>
    private async Task AddActions(Lvl3FailureCauseDto lvl3)
    {
        var createdActions = await ActionApiHelper.AddNewPreventivAndDetectionAction(lvl3);
        createdActions.ForEach((action) => actionList?.Add(action));
        ActionModalVisibility = true;
        ActionModalLvl3Id = lvl3?.Lvl3FailureCauseId;
    }
    /// <summary>
    /// A null status or 0 gives red and 1 gives green; any other value, such as 0.5, gives yellow.
    /// </summary>
    private string ActionGetStatusColor(double? status)
    {
        if (status == null)
        {
            return "red";
        }
        return status switch
        {
            1 => "green",
            0 => "red",
            _ => "yellow"
        };
    }

    /// <summary>
    /// Creates the id list if it is null, then adds or removes the item's id. For example, [3, 5]
    /// toggling 5 gives [3], and toggling 7 gives [3, 5, 7]. The whole config is then saved.
    /// </summary>
    public async Task ToggleVisibility(ProcessFlowItemDto processFlowItem)
    {
        if (smartViewConfig.VisibleProcessIds == null)
        {
            smartViewConfig.VisibleProcessIds = new List<int>();
        }

        if (smartViewConfig.VisibleProcessIds.Any(pID => pID == processFlowItem.Id))
        {
            smartViewConfig.VisibleProcessIds.Remove(processFlowItem.Id);
        }
        else
        {
            smartViewConfig.VisibleProcessIds.Add(processFlowItem.Id);
        }

        await SmartApi.SmartViewConfigPUTAsync(smartViewConfig.SmartViewConfigId, smartViewConfig);

    }

    protected override async Task OnParametersSetAsync()
    {
    }
    public async Task StateChanged()
    {
        StateHasChanged();

    }
    /// <summary>
    /// Holds the last cause picked with the secondary mouse button, together with the time of the
    /// click.
    /// </summary>
    public Lvl3RightClickParameter RightClickSelectedLvl3 { get; set; } = null;
    /// <summary>
    /// Only Button == 2 stores a selection; other buttons leave the previous selection unchanged.
    /// </summary>
    private void OnRightClick(Microsoft.AspNetCore.Components.Web.MouseEventArgs e, Lvl3FailureCauseDto lvl3)
    {
        if (e.Button == 2)
        {
            RightClickSelectedLvl3 = new()
            {
                TimeStamp = DateTime.Now,
                Lvl3FailureCause = lvl3
            };
        }
    }
    private bool lvl3EditDialogVisible { get; set; }
    private Lvl3FailureCauseDto lvl3EditDialogModel = new();
    /// <summary>
    /// Assigns the row's own instance, so edits made in the dialog change that row object directly.
    /// </summary>
    private void ShowEditDialog(Lvl3FailureCauseDto item)
    {
        lvl3EditDialogModel = item;
        lvl3EditDialogVisible = true;
    }
    protected async override Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    [Inject]
    private ActionApiHelper ActionApiHelper { get; set; }
    [Inject]
    private SmartApiHelper SmartApiHelper { get; set; }
    /// <summary>
    /// A null clicked row does nothing. Otherwise the new cause gets an order relative to the
    /// clicked row, belongs to the same process flow item, and is saved through the helper along
    /// with the full cause list.
    /// </summary>
    private async Task AddNewColumn(Lvl3FailureCauseDto lvl3, List<Lvl3FailureCauseDto> lvl3Items)
    {
        if (lvl3 == null)
        {
            return;
        }
        var order = OrderHelper.GetNewOrder(lvl3Items, lvl3);
        Lvl3FailureCauseDto? newLvl3 = SmartHelper.GetNewLvl3Item(fmeaId, lvl3.ProcessFlowItemId, lvl3FailureCauseList, order);
        await SmartApiHelper.Lvl3CreateOrUpdateHandler(lvl3FailureCauseList, newLvl3);
    }
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            // The hover script runs once, after the first render, when the table markup exists in
            // the page.
            await JSRuntime.InvokeVoidAsync("initializeTableHoverEffect");
        }
    }
    /// <summary>
    /// When checked, it posts a new link and adds the record the server returns. When unchecked, it
    /// deletes networkItem by its ID and then removes it from the list. Exceptions are swallowed,
    /// so if the call fails the list is not changed.
    /// </summary>
    private async Task Lvl2lvl3HandleCheckboxChange(ChangeEventArgs args, int Lvl2FailureModeId, int Lvl3FailureCauseId, NetworkLvl2Lvl3Dto networkItem = null)
    {
        try
        {
            if ((bool)args.Value)
            {
                var networkRecord = new NetworkLvl2Lvl3Dto()
                {
                    FmeaId = fmeaId,
                    Lvl2FailureModeId = Lvl2FailureModeId,
                    Lvl3FailureCauseId = Lvl3FailureCauseId
                };
                lvl2lvl3Network.Add(await SmartApi.NetworkLvl2Lvl3POSTAsync(networkRecord));
            }
            else
            {
                await SmartApi.NetworkLvl2Lvl3DELETEAsync(networkItem.ID);
                lvl2lvl3Network.Remove(networkItem);
            }
        }
        catch (Exception)
        {
        }
    }
    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    [Inject]
    private ISmartAPI SmartApi { get; set; }

    private async Task Lvl3CreateOrUpdateHandlerDelayed(Lvl3FailureCauseDto lvl3)
    {
        // Waits 200 ms, then saves the cause through the same create-or-update helper used for new
        // rows.
        await Task.Delay(200);
        await SmartApiHelper.Lvl3CreateOrUpdateHandler(lvl3FailureCauseList, lvl3);
    }
}
