/*
 * Loads one FMEA's process-flow items, process-type parameters and write permission, then sets the
 * number of step columns. For users with write permission, it also adds a blank parent row ordered
 * after the last saved parent. If loading fails, the error text is stored in errorMessage, and the
 * column and row setup still runs on whatever list is present. Saving goes through
 * CreateOrUpdateProcessFlowItem: saved items are updated, new parent rows are created, and new
 * child steps are created only when they are not empty.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using PelreVio.Client.Models;
using PelreVio.Client.Services;
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Global;
using PelreVio.Translations;
using Syncfusion.Blazor.DropDowns;
using System.Linq.Expressions;

namespace PelreVio.Client.Pages.FMEA.ProcessFlow;

[Authorize]
public partial class ProcessFlow
{
    [Inject]
    private IStringLocalizer<GlobalTranslations> Localizer { get; set; }

    [Parameter]
    public int FmeaId { get; set; }

    [Inject] private IPermissionService PermissionService { get; set; }

    public List<ProcessFlowItemDto> processFlowItems { get; set; } = new();

    private List<ProcessFlowItemDto> allEmptyCellModels { get; set; } = new();

    private IEnumerable<ParameterDto>? parameter { get; set; }

    private IEnumerable<ProcessTypeDropDownSource>? processTypeDropDownSource { get; set; }

    private int maxChilds;
    private const int SingleStepMinCount = 4;
    private const int SingleStepMinEmptyCells = 1;
    private ProcessFlowRightClickParameter RightClickSelectedProcessFlow { get; set; }
    private string errorMessage = string.Empty;

    public bool hasWritePermissions { get; set; }

    [Inject] private ProcessFlowApiHelper ProcessFlowApiHelper { get; set; }
    [Inject] private ISmartAPI SmartApi { get; set; }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            // The three calls are all started before the first await, so they run concurrently.
            var processFlowItemsTask = SmartApi.ProcessFlowGETByFmeaIdAsync(FmeaId);
            var parameterTask = SmartApi.ParameterAllAsync(ParameterTypeEnum.ProcessType, null, FmeaId, null);
            var hasWritePermissionsTask = PermissionService
                .HasPermissionAsync(PermissionLevelEnum.Write, PermissionEnum.ProcessFlow);

            processFlowItems = (await processFlowItemsTask).ToList();
            parameter = await parameterTask;
            hasWritePermissions = await hasWritePermissionsTask;
            processTypeDropDownSource = parameter
                ?.Select(p => new ProcessTypeDropDownSource { Id = p.ParameterId, Name = p.GetTranslation(Localizer) ?? string.Empty });
        }
        catch (Exception e)
        {
            errorMessage = e.Message;
        }

        // maxChilds is the largest number of children under any parent plus one spare column, and
        // never less than SingleStepMinCount; parents with 2 and 5 children give 6, and a single
        // parent with 2 children gives 4.
        maxChilds = processFlowItems.Where(p => p.ParentId is not null).Any()
            ? processFlowItems.Where(p => p.ParentId is not null).GroupBy(x => x.ParentId).Max(g => g.Count()) + 1
            : SingleStepMinCount;
        maxChilds = maxChilds < SingleStepMinCount ? SingleStepMinCount : maxChilds;

        // Only saved parents (non-zero Id) set the base order; an empty list gives 0, so the first
        // blank parent row gets order 10000.
        var newMaxOrderValue = processFlowItems.Any() ? processFlowItems.Where(p => p.ParentId is null && p.Id != 0).Max(p => p.Order) : 0;
        if (hasWritePermissions)
        {
            var parentItemDto = ProcessFlowApiHelper.GetNewParentItemDto(FmeaId, newMaxOrderValue + SortOrderStep);
            processFlowItems.Add(parentItemDto);
        }
    }

    private void OnRightClick(MouseEventArgs e, ProcessFlowItemDto? process = null, ProcessFlowItemDto? singleStep = null)
    {
        // Each right-click builds a new parameter object stamped with the current time, even when
        // the same cells are clicked again.
        RightClickSelectedProcessFlow = new ProcessFlowRightClickParameter
        {
            TimeStamp = DateTime.Now,
            Process = process,
            SingleStep = singleStep,
        };
    }

    /// <summary>
    /// Orders are spaced by this step; saved siblings at 10000 and 20000 put the next new one at
    /// 30000.
    /// </summary>
    public const int SortOrderStep = 10000;


    private void StateChanged()
    {
        StateHasChanged();
    }

    private async Task CreateOrUpdateProcessFlowItem(ProcessFlowItemDto item)
    {
        if (item.Id != 0)
        {
            await ProcessFlowApiHelper.UpdateExistingItem(item);
        }
        else
        {
            if (item.Id == 0 && item.ParentId is null)
            {
                await ProcessFlowApiHelper.CreateNewItem(item, FmeaId, processFlowItems);
            }

            // An empty new child cell is not created and stays unsaved.
            if (item.Id == 0 && item.ParentId is not null && !item.IsEmpty())
            {
                var emptyList = processFlowItems.Where(x => x.ParentId == item.ParentId && x.Id != 0).ToList();
                // Only saved siblings under the same parent count here; with none, the order
                // becomes 10000.
                item.Order = (emptyList.Any() ? emptyList.Max(x => x.Order) : 0) + SortOrderStep;

                // The filled cell is removed from the empty-cell list before it is created.
                allEmptyCellModels.Remove(item);
                await ProcessFlowApiHelper.CreateNewItem(item, FmeaId, processFlowItems);
            }
        }
    }
    #region ProcessTypeDropDown Classes

    private class ProcessTypeDropDownSource
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    #endregion
}
