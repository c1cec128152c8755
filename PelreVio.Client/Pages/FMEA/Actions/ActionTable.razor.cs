using System.Linq;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using PelreVio.Client.Pages.FMEA.ActionAnalysis;
using PelreVio.Client.Services;
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Global;
using PelreVio.DTO.Shared;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PelreVio.Translations;

namespace PelreVio.Client.Pages.FMEA.Actions;

/// <summary>
/// Component for managing and displaying a table of FMEA actions.
/// </summary>
public partial class ActionTable
{
    #region Properties
    
    /// <summary>
    /// Gets or sets the service for permission checks.
    /// </summary>
    [Inject]
    private IPermissionService PermissionService { get; set; } = null!;

    /// <summary>
    /// Gets or sets the helper for action API operations.
    /// </summary>
    [Inject]
    private ActionApiHelper ActionApiHelper { get; set; } = null!;

    /// <summary>
    /// Gets or sets the API service for PelreVio.
    /// </summary>
    [Inject] 
    private ISmartAPI SmartApi { get; set; } = null!;

    /// <summary>
    /// Helper class for associating process flow names with FMEA level 3 (Lvl3) items.
    /// </summary>
    public class Lvl3ProcessFlowHelper
    {
        /// <summary>
        /// Gets or sets the FMEA level 3 item identifier.
        /// </summary>
        public int Lvl3Id { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the process flow item associated with this level 3 item.
        /// </summary>
        public string? ProcessFlowName { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the parent process flow item.
        /// </summary>
        public string? ParentProcessFlowName { get; set; }
    }

    /// <summary>
    /// Selectable option of the status column.
    /// </summary>
    public class StatusOption
    {
        /// <summary>
        /// Gets or sets the displayed text of the option.
        /// </summary>
        public string? Text { get; set; }

        /// <summary>
        /// Gets or sets the status value of the option.
        /// </summary>
        public double Value { get; set; }
    }

    /// <summary>
    /// Reference to the data grid component displaying FMEA actions.
    /// </summary>
    private SfGrid<ActionDto> datagrid = null!;
    
    /// <summary>
    /// Gets or sets the FMEA identifier for filtering actions.
    /// This parameter, if specified, restricts the grid to actions belonging to the given FMEA.
    /// </summary>
    [Parameter]
    public int? FmeaId { get; set; }
    
    /// <summary>
    /// Gets or sets the FMEA level 3 item identifier for filtering actions.
    /// This parameter, if specified, restricts the grid to actions associated with the given level 3 FMEA item.
    /// </summary>
    [Parameter]
    public int? Lvl3Id{ get; set; }
    
    /// <summary>
    /// Gets or sets the previous FMEA level 3 item identifier. Used to detect changes and trigger reloading.
    /// </summary>
    private int? previousLvl3Id { get; set; }
    
    /// <summary>
    /// Gets or sets the list of FMEA data transfer objects used to retrieve actions if no FmeaId or Lvl3Id is provided.
    /// </summary>
    [Parameter]
    public List<FmeaDto>? FmeaList { get; set; }
    
    /// <summary>
    /// Gets or sets the list of Lvl3 failure cause data transfer objects.
    /// Used to build grid columns with additional details about failure causes.
    /// </summary>
    [Parameter] 
    public List<Lvl3FailureCauseDto>? Lvl3FailureCauseList { get; set; }
    
    /// <summary>
    /// Gets or sets the list of process flow item data transfer objects.
    /// Used to enrich grid columns with details about process flow steps.
    /// </summary>
    [Parameter] 
    public List<ProcessFlowItemDto>? ProcessFlowList { get; set; }
    
    /// <summary>
    /// Gets or sets the list containing the highest Lvl1 severity values for Lvl3 failure causes.
    /// </summary>
    [Parameter] 
    public List<Lvl3FailureCauseSeverityDto>? Lvl3FailureCauseHighestLvl1Severity { get; set; }
    
    /// <summary>
    /// Gets or sets the external collection of FMEA actions.
    /// This collection can be managed externally.
    /// </summary>
    [Parameter]
    public ObservableCollection<ActionDto>? ExternalActionList { get; set; }
    
    /// <summary>
    /// Gets or sets a callback that is invoked when the Lvl3 state changes.
    /// </summary>
    [Parameter]
    public EventCallback Lvl3StateChange { get; set; }
    
    /// <summary>
    /// Gets or sets a value indicating whether write permissions are available for the current user.
    /// </summary>
    public bool HasWritePermissions { get; set; } = false;

    /// <summary>
    /// Gets or sets the list of FMEA identifiers that the current user has write permissions for.
    /// </summary>
    public List<int> HasWritePermissionsFmeaIds { get; set; } = new List<int>();
    
    /// <summary>
    /// Gets or sets the internal collection of FMEA actions.
    /// </summary>
    public ObservableCollection<ActionDto>? InternalActionList { get; set; }
    
    /// <summary>
    /// Gets or sets the list of helper objects that link Lvl3 items with process flow names.
    /// </summary>
    private List<Lvl3ProcessFlowHelper>? lvl3ProcessFlowHelperList { get; set; }

    /// <summary>
    /// The message of a failed add or delete, shown above the grid.
    /// </summary>
    private string errorMessage = string.Empty;

    /// <summary>
    /// Holds the configuration for the status column's editing behavior,
    /// including step and precision for numeric inputs.
    /// </summary>
    public static IEditorSettings StatusEditParams = new NumericEditCellParams()
    {
        Params = new Syncfusion.Blazor.Inputs.NumericTextBoxModel<object>
        {
            Step = 0.01m,
            ShowSpinButton = true
        }
    };
    
    /// <summary>
    /// Gets the unique grid identifier created from the prefix and FMEA ID.
    /// </summary>
    private string GridId => "ActionTable_" + FmeaId;

    /// <summary>
    /// Gets the target identifier for the grid.
    /// </summary>
    private string GridIdTarget => "#" + GridId;

    /// <summary>
    /// Holds the list of available status options.
    /// </summary>
    private List<StatusOption> StatusOptions = new List<StatusOption>
    {
        new StatusOption { Text = "0%", Value = 0 },
        new StatusOption { Text = "25%", Value = 0.25 },
        new StatusOption { Text = "50%", Value = 0.5 },
        new StatusOption { Text = "75%", Value = 0.75 },
        new StatusOption { Text = "100%", Value = 1.0 }
    };
    #endregion

    #region Columns with special styles
    
    /// <summary>
    /// Columns whose editing behavior is applied across two rows.
    /// </summary>
    private static List<string> columnsEditableWithRowSpan2 = new List<string>
    {
        "Occurrence",
        "Detection",
        "SpecialCharacteristic"
    };

    /// <summary>
    /// Columns based on a foreign key that should be drawn across two rows.
    /// </summary>
    private static List<string> columnsForeignWithRowSpan2 = new List<string>
    {
        "HighestSeverity"
    };

    /// <summary>
    /// Columns with a unique identifier (UID) spanning two rows.
    /// </summary>
    private static List<string> columnsUidWithRowSpan2 = new List<string>
    {
        UIdApAfterActions,
        UIdApBeforeActions,
        UIdDeleteButton
    };

    /// <summary>
    /// List of foreign key columns that should be locked for editing.
    /// </summary>
    private static List<string> lockedForeignKeyColumns = new List<string>
    {
        "ParentProcessFlowName",
        "ProcessFlowName",
        "FailureCauseOfTheWorkElement",
        "HighestSeverity",
        "Subject"
    };
    
    /// <summary>
    /// Columns that are locked for editing.
    /// </summary>
    private static List<string> lockedColumns = new List<string>
    {
        "No"
    };

    /// <summary>
    /// Column identifier for AP (Action Priority) after the actions are applied.
    /// </summary>
    private const string UIdApAfterActions = "cApAfterActions";
    
    /// <summary>
    /// Column identifier for AP (Action Priority) before the actions are applied.
    /// </summary>
    private const string UIdApBeforeActions = "cApBeforeActions";
    
    /// <summary>
    /// Column identifier for the delete button.
    /// </summary>
    private const string UIdDeleteButton = "cDeleteButton";
    #endregion


    #region Init & DataLoading
    /// <summary>
    /// Overrides the OnInitializedAsync method to perform one-time initialization.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    protected override async Task OnInitializedAsync()
    {
        // Perform one-time initialization
        await LoadDataAsync();
        
        // Hook into collection changes
        InternalActionList!.CollectionChanged += DataCollectionChanged;
        
        // Hook into property changes for individual items
        foreach (var action in InternalActionList!)
        {
            // Items loaded here get the status handler now. Items added later get it in
            // DataCollectionChanged.
            action.PropertyChanged += DataPropertyChanges;
        }
        await base.OnInitializedAsync();
    }
    
    /// <summary>
    /// Determines whether the user has permission to perform actions on the specified FMEA action.
    /// </summary>
    /// <param name="action">The action DTO to check for write permissions.</param>
    /// <returns>True if the user has write permission for the action; otherwise, false.</returns>
    private bool HasPermissionForAction(ActionDto action)
    {
        // Rows of FMEAs the user may not write get no delete button, even when the grid allows
        // editing.
        return HasWritePermissionsFmeaIds.Contains(action.FmeaId);
    }

    
    /// <summary>
    /// Refreshes the data grid by reloading action data and refreshing the grid view.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    public async Task Refresh()
    {
        await LoadDataAsync();
        // datagrid is still null when this runs from OnParametersSetAsync before the first render.
        if (datagrid is not null)
        {
            await datagrid.Refresh();
        }
    }
    
    /// <summary>
    /// Loads data from the external action list, Lvl3 failure cause, and process flow lists.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    private async Task LoadDataAsync()
    {
        // Load selectable actions from the external list
        if (InternalActionList is null)
        {
            // The internal list is built only while it is null. Later calls through Refresh keep
            // the existing collection and only rebuild the helper list and the permission cache;
            // OnParametersSetAsync clears it first when Lvl3Id changes.
            if (Lvl3Id is not null)
            {
                // When Lvl3Id is set, ExternalActionList must not be null. The filtered items are
                // the same object references, so edits made here also show in the external list.
                InternalActionList = new ObservableCollection<ActionDto>(
                    ExternalActionList!.Where(a => a.Level3Id == Lvl3Id));
            }
            else if (FmeaId is not null)
            {
                // Without a Lvl3Id, a set FmeaId loads every action of that FMEA from the API.
                InternalActionList = new ObservableCollection<ActionDto>(await SmartApi.FmeaActionByFmeaIdAsync(FmeaId.Value));
            }
            else if (FmeaList is not null && FmeaList.Count > 0)
            {
                // load by the given FMEAs
                var fmeaIds = FmeaList.Select(f => f.Id).Distinct().ToList();
                // Duplicate FMEA ids are removed before the request, so each FMEA is asked for
                // once.
                InternalActionList = new ObservableCollection<ActionDto>(await SmartApi.FmeaActionsByFmeaIdsAsync(fmeaIds));
            }
            else
            {
                // With no Lvl3Id, FmeaId or non-empty FmeaList, the grid starts empty, and
                // OnInitializedAsync can still attach its handlers.
                InternalActionList = new ObservableCollection<ActionDto>();
            }
        }

        // Create lvl3 process flow helper list for grid columns
        if (Lvl3FailureCauseList != null && ProcessFlowList != null)
        {
            // Each failure cause is mapped to its process flow item and that item's parent. Either
            // name stays null when the item, its ParentId or the parent is not in ProcessFlowList.
            lvl3ProcessFlowHelperList = Lvl3FailureCauseList
                .Select(lvl3 => new Lvl3ProcessFlowHelper
                {
                    Lvl3Id = lvl3.Lvl3FailureCauseId,
                    ProcessFlowName = ProcessFlowList.FirstOrDefault(pf => pf.Id == lvl3.ProcessFlowItemId)?.ProcessName,
                    ParentProcessFlowName = ProcessFlowList.FirstOrDefault(pf =>
                            pf.Id == ProcessFlowList.FirstOrDefault(pf2 => pf2.Id == lvl3.ProcessFlowItemId)?.ParentId)
                        ?.ProcessName
                })
                .ToList();
        }

        // cache what items the user has permission for
        var distinctFmeaIds = InternalActionList.Select(a => a.FmeaId).Distinct().ToList();
        // Write rights are checked once per distinct FMEA, not once per action.
        foreach (var fmeaId in distinctFmeaIds)
        {
            // Rights can only come from FmeaList. Actions whose FMEA is not in that list get no
            // write permission.
            FmeaDto? fmea = FmeaList?.FirstOrDefault(f => f != null && f.Id == fmeaId);
            if (fmea == null)
            {
                // owner of this item is not given - where does this item come from?
                Debugger.Break();
                continue;
            }
            
            // An FMEA without a CompanyId never grants write permission.
            if (fmea.CompanyId is not null)
            {
                bool hasWritePermissionsFmea = await PermissionService.HasPermissionAsync(
                    PermissionLevelEnum.Write,
                    (int)fmea.CompanyId!,
                    PermissionEnum.FmeaManagement);
                if (hasWritePermissionsFmea)
                {
                    HasWritePermissionsFmeaIds.Add(fmeaId);
                }
            }
            
            // One FMEA with write rights is enough to turn on grid-wide adding, editing and
            // deleting. HasPermissionForAction still limits the delete button to each row.
            if (HasWritePermissionsFmeaIds.Any())
            {
                HasWritePermissions = true;
            }
        }
    }

    #endregion
    #region Grid Event Handlers

    /// <summary>
    /// Handles the cell saved event.
    /// Updates Occurrence, Detection, and SpecialCharacteristic values for related actions.
    /// </summary>
    /// <param name="args">Event arguments containing cell save details.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    private async Task CellSavedHandler(CellSavedArgs<ActionDto> args)
    {
        // it may happen that the wrong data-item is passed to args.Data,
        // (afterwards) background tasks won't work then
        // we try to circumvent this by waiting for x ms and then finishing any
        // pending async operations - this gave the best results in my debugging tests
        if (datagrid is not null)
        {
            // The grid can pass the wrong data item to this handler, which stops later background
            // work. After 500 ms, once no cell is being edited any more, the batch is ended and
            // saved. InvokeAsync brings that call back onto the renderer's context, because
            // Task.Run runs it elsewhere.
            _ = Task.Run(async () =>
            {
                await Task.Delay(500);
                if (!datagrid.IsEdit)
                {
                    await InvokeAsync(async () => { await datagrid.EndEditAsync(); });
                }
            });
        }
        
        // Only Occurrence, Detection and SpecialCharacteristic are shared by a
        // preventive/detection pair. They are edited in one merged cell on the preventive row.
        if (!columnsEditableWithRowSpan2.Contains(args.ColumnName)) return;

        // An action with no connected action has no partner to keep in step.
        if (args.Data.ConnectedActionId is null) return;
        
        ActionDto? action = InternalActionList?.FirstOrDefault(item => item.Id == args.Data.ConnectedActionId);
        if (action is null) return;
        
        // The partner gets the same three values so both members of the pair show the same rating.
        // The batch save sends only the rows edited in the grid, so the partner is sent here.
        action.Occurrence = args.Data.Occurrence;
        action.Detection = args.Data.Detection;
        action.SpecialCharacteristic = args.Data.SpecialCharacteristic;
        await UpdateActionAsync(action);
    }


    /// <summary>
    /// Handles the parameter change event when the Lvl3Id parameter is set.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    protected override async Task OnParametersSetAsync()
    {
        // this method is called often -> only refresh when it was triggered for the Lvl3Id parameter
        if (Lvl3Id != previousLvl3Id)
        {
            // The stored value is updated before the awaited refresh. Another parameter set during
            // the await then does not start a second reload.
            previousLvl3Id = Lvl3Id;
            // The list was filtered for the previous Lvl3Id: it is let go with its handlers, so the
            // refresh builds it again for the new one and the handlers are attached to that.
            InternalActionList!.CollectionChanged -= DataCollectionChanged;
            foreach (var action in InternalActionList) action.PropertyChanged -= DataPropertyChanges;
            InternalActionList = null;
            await Refresh();
            InternalActionList!.CollectionChanged += DataCollectionChanged;
            foreach (var action in InternalActionList) action.PropertyChanged += DataPropertyChanges;
        }
        await base.OnParametersSetAsync();
    }

    /// <summary>
    /// Adds a new record to the grid based on the current Lvl3 selection.
    /// </summary>
    /// <returns>A task representing the asynchronous operation.</returns>
    private async Task AddRecord()
    {
        // A pending batch edit is closed first, so it is not left open while new rows are added to
        // the data source.
        if (datagrid.IsEdit)
        {
            await datagrid.EndEditAsync();
        }

        var lvl3 = Lvl3FailureCauseList?.FirstOrDefault(lvl3 => lvl3.Lvl3FailureCauseId == Lvl3Id);
        // A new pair can only be added for the selected failure cause. Without a matching Lvl3Id
        // nothing is added.
        if (lvl3 is not null)
        {
            // Each added action raises CollectionChanged. Items with Id 0 are then posted and
            // copied into ExternalActionList there.
            var addedActions = await ActionApiHelper.AddNewPreventivAndDetectionAction(lvl3);
            if (InternalActionList is null) return;
            foreach (ActionDto addedAction in addedActions)
            {
                InternalActionList.Add(addedAction);
            }
        }
    }
    
    /// <summary>
    /// Deletes the record corresponding to the selected action from the grid.
    /// </summary>
    /// <param name="action">The action DTO to be deleted.</param>
    private void DeleteRecord(ActionDto action)
    {
        if (InternalActionList == null)
            return;
        
        // Find the item to remove
        var itemToDelete = InternalActionList.FirstOrDefault(id => id.Id == action.ConnectedActionId);

        // Remove the item from the collection
        InternalActionList.Remove(action);

        // Each Remove raises CollectionChanged, which sends the DELETE for that item.
        if (itemToDelete is not null)
        {
            // this will trigger corresponding calls to the API
            InternalActionList.Remove(itemToDelete);
        }
    }

    /// <summary>
    /// Event handler for when the internal action list collection changes.
    /// Adds and deletes the changed actions via the API and keeps the external action list in sync.
    /// </summary>
    /// <param name="sender">Event sender.</param>
    /// <param name="e">Event arguments describing the collection change.</param>
    private void DataCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems is not null)
        {
            foreach (ActionDto action in e.NewItems)
            {
                // Added items get the status handler, so status changes on them are saved as well.
                action.PropertyChanged += DataPropertyChanges;
                // Id 0 marks an action not yet stored. The POST runs without being awaited, and Id
                // is filled in when it returns.
                if (action.Id == 0)
                {
                    // New record 
                    _ = AddActionAsync(action);
                }

                // This check stops an item that already came from the external list from being
                // added to it a second time.
                if (ExternalActionList is not null && ! ExternalActionList.Contains(action))
                {
                    ExternalActionList.Add(action);
                }
            }
        }

        if (e.OldItems is not null)
        {
            foreach (ActionDto action in e.OldItems)
            {
                // The handler is detached so a removed item no longer triggers updates.
                action.PropertyChanged -= DataPropertyChanges;
                _ = DeleteActionAsync(action.Id);

                if (ExternalActionList is not null && ExternalActionList.Contains(action))
                {
                    ExternalActionList.Remove(action);
                }
            }
        }
    }

    /// <summary>
    /// Handles the batch save event by updating all modified action records.
    /// </summary>
    /// <param name="args">Event arguments containing batch changes.</param>
    /// <returns>A task representing the asynchronous operation.</returns>
    private async Task BatchSaveHandler(BeforeBatchSaveArgs<ActionDto> args)
    {
        // Handle modified records
        if (args.BatchChanges is null || args.BatchChanges.ChangedRecords is null)
            return;

        foreach (ActionDto action in args.BatchChanges.ChangedRecords)
        {
            // Items with Id 0 are still being created by AddActionAsync. A PUT before the POST has
            // returned would have no valid id to target.
            if (action.Id == 0) continue;  // new items are handled by the appropriate handler
            await UpdateActionAsync(action);
        }
    }

    /// <summary>
    /// Event handler for when a property of an item in the collection changes.
    /// </summary>
    /// <param name="sender">Event sender representing the changed action DTO.</param>
    /// <param name="e">Event arguments describing the property change.</param>
    private async void DataPropertyChanges(object? sender, PropertyChangedEventArgs e)
    {
        // Status is edited through a dropdown bound in a cell template. That bypasses batch save,
        // so the change is sent at once. Other properties are saved by BatchSaveHandler.
        if (e.PropertyName == nameof(ActionDto.Status))
        {
            if (sender is ActionDto action)
            {
                await UpdateActionAsync(action);
            }
        }
    }
    

    /// <summary>
    /// Sends an HTTP POST request to add the action item.
    /// </summary>
    /// <param name="item">The action DTO to be added.</param>
    private async Task AddActionAsync(ActionDto item)
    {
        // An action without an FMEA takes the component's FmeaId, or 0 when that is null. Example:
        // FmeaId 0 with parameter 7 becomes 7. FmeaId 3 stays 3.
        item.FmeaId = item.FmeaId == 0 ? FmeaId ?? 0 : item.FmeaId;
        try
        {
            var createdItem = await SmartApi.FmeaActionPOSTAsync(item);
            // Storing the server id lets later updates and deletes address the record.
            item.Id = createdItem.Id;
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Sends an HTTP PUT request to update the action item.
    /// </summary>
    /// <param name="item">The action DTO to be updated.</param>
    private async Task UpdateActionAsync(ActionDto item)
    {
        await SmartApi.FmeaActionPUTAsync(item.Id, item);
    }

    /// <summary>
    /// Sends an HTTP DELETE request to delete the action item with the specified identifier.
    /// </summary>
    /// <param name="id">The identifier of the action item to delete.</param>
    private async Task DeleteActionAsync(int id)
    {
        try
        {
            await SmartApi.FmeaActionDELETEAsync(id);
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
            StateHasChanged();
        }
    }

    /// <summary>
    /// Customizes cell styles and ability based on column and data.
    /// </summary>
    /// <param name="args">Event arguments containing cell information.</param>
    private void CustomizeCell(QueryCellInfoEventArgs<ActionDto> args)
    {
        // Foreign columns are matched by their ForeignKeyValue name, because several of them share
        // the field Level3Id.
        if (lockedForeignKeyColumns.Contains(args.Column.ForeignKeyValue) ||
            lockedColumns.Contains(args.Column.Field))
        {
            args.Cell.AddClass(new[] { "action-locked" });
        }
        
        // restrict column editing regarding type
        if (args.Data.Type == ActionType.Preventive && args.Column.Field == "DetectionAction")
        {
            args.Cell.AddClass(new[] { "action-locked" });
        }
        if (args.Data.Type == ActionType.Detection && args.Column.Field == "PreventiveAction")
        {
            args.Cell.AddClass(new[] { "action-locked" });
        }
        if (args.Column.Field == "PreventiveAction")
        {
            // AllowEditing is set per cell as each row is rendered. Only preventive rows may edit
            // the preventive text, and only detection rows the detection text.
            args.Column.AllowEditing = args.Data.Type == ActionType.Preventive;
        }
        if (args.Column.Field == "DetectionAction")
        {
            args.Column.AllowEditing = args.Data.Type == ActionType.Detection;
        }
        if (args.Data.Type == ActionType.Detection)
        {
            args.Cell.AddClass(new[] { "action-detection-border" });
        }
        
        // merge the rows of actions
        if (columnsEditableWithRowSpan2.Contains(args.Column.Field)
            || columnsForeignWithRowSpan2.Contains(args.Column.ForeignKeyValue)
            || columnsUidWithRowSpan2.Contains(args.Column.Uid))
        {
            // Merged cells rely on each detection row coming directly after its preventive row.
            // The preventive cell spans both rows, and the detection row's own cell is hidden.
            if (args.Data.Type == ActionType.Preventive)
            {
                // Example: the Occurrence cell of preventive row 4 covers rows 4 and 5. Row 5's
                // Occurrence cell is not displayed.
                args.Cell.SetAttribute(new Dictionary<string, object> { { "rowspan", "2" } });
                // The thick bottom border marks the end of a pair on merged cells as well.
                args.Cell.AddClass(new[] { "action-detection-border" });
            }
            if (args.Data.Type == ActionType.Detection)
            {
                args.Cell.AddStyle(new[] { "display: none;" });
            }
        }
    }
    #endregion
}
