/*
 * Shows the resource rows of one master-data record in an editable Syncfusion grid and keeps the
 * server in step with the grid. The rows are loaded once into an observable collection, and that
 * collection's change events drive the server calls. Inserting a row triggers a create and
 * removing one triggers a delete, while batch saves send updates for rows that already have an id.
 * A floating add button, shown only with write permission, creates a row on the server first and
 * then opens it for editing. If a delete fails, the error is shown and the row is put back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.DTO.Fmea;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Grids;
using System.Collections.Specialized;

namespace PelreVio.Client.Pages.FMEA.MasterData
{
    #region MasterData (Resources)

    /// <summary>
    /// Blazor component built in code rather than markup; the whole table, its columns and editors
    /// are emitted through the render-tree builder methods below.
    /// </summary>
    [Authorize]
    [InteractiveAutoRenderMode]
    public class _6ResourcesTable : ComponentBase
    {
        /// <summary>
        /// Reference to the rendered grid, captured during rendering; it stays null until the first
        /// render with data has happened.
        /// </summary>
        private SfGrid<FmeaMDResourceDto> datagrid;

        [Parameter]
        public int MasterDataId { get; set; }

        [Parameter]
        public bool HasWritePermissions { get; set; }

        private ObservableCollection<FmeaMDResourceDto> resourceList { get; set; }

        /// <summary>
        /// An empty string means no error, and the alert above the grid is rendered only while this
        /// differs from empty.
        /// </summary>
        private string errorMessage = string.Empty;

        /// <summary>
        /// Unique per master record so several tables can share a page, e.g. MasterDataId 7 gives
        /// "MDResource_7".
        /// </summary>
        private string GridId
        {
            get { return "MDResource_" + MasterDataId.ToString(); }
        }

        /// <summary>
        /// CSS id selector for the grid, e.g. "#MDResource_7", used as the floating button's
        /// target.
        /// </summary>
        private string GridIdTarget
        {
            get { return "#" + GridId; }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Nothing is rendered until OnInitializedAsync has loaded the list.
            if (resourceList == null)
                return;

            // A failed server call shows its error above the grid.
            if (errorMessage != string.Empty)
            {
                // The alert uses sequence numbers 90 to 92, separate from the grid's 0 to 13, so
                // Blazor's diffing can add or remove this conditional block without confusing it
                // with the grid frames.
                builder.OpenElement(90, "div");
                builder.AddAttribute(91, "class", "alert alert-danger");
                builder.AddContent(92, errorMessage);
                builder.CloseElement();
            }

            builder.OpenComponent<SfGrid<FmeaMDResourceDto>>(0);
            builder.AddComponentParameter(1, "DataSource", resourceList);
            builder.AddComponentParameter(2, "ID", GridId);
            builder.AddComponentParameter(3, "AllowPaging", false);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildGridContent);
            // Stores the grid instance so AddRecord and CellSavedHandler can query IsEdit and call
            // edit methods on it.
            builder.AddComponentReferenceCapture(5, value => datagrid = (SfGrid<FmeaMDResourceDto>)value);
            builder.CloseComponent();

            if (HasWritePermissions)
            {
                builder.OpenComponent<SfFab>(6);
                builder.AddComponentParameter(7, "Target", GridIdTarget);
                builder.AddComponentParameter(8, "IsPrimary", false);
                builder.AddComponentParameter(9, "CssClass", "e-outline");
                builder.AddComponentParameter(10, "Position", FabPosition.BottomRight);
                builder.AddComponentParameter(11, "IconCss", "fab-icons fab-icon-add");
                builder.AddComponentParameter(12, "title", "Add");
                builder.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRecord));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Grid child content: event hooks, batch edit settings and the column set, emitted in that
        /// order.
        /// </summary>
        private void BuildGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEvents<FmeaMDResourceDto>>(0);
            builder.AddComponentParameter(1, "CellSaved", EventCallback.Factory.Create<CellSavedArgs<FmeaMDResourceDto>>(this, CellSavedHandler));
            builder.AddComponentParameter(2, "OnBatchDelete", EventCallback.Factory.Create<BeforeBatchDeleteArgs<FmeaMDResourceDto>>(this, BatchDeleteHandler));
            builder.AddComponentParameter(3, "OnBatchSave", EventCallback.Factory.Create<BeforeBatchSaveArgs<FmeaMDResourceDto>>(this, BatchSaveHandler));
            builder.CloseComponent();

            builder.OpenComponent<GridEditSettings>(4);
            // In batch mode edits are held in the grid until saved, and the save raises
            // OnBatchSave, which BatchSaveHandler turns into PUT calls.
            builder.AddComponentParameter(5, "Mode", EditMode.Batch);
            builder.AddComponentParameter(6, "AllowAdding", HasWritePermissions);
            builder.AddComponentParameter(7, "AllowEditing", HasWritePermissions);
            builder.AddComponentParameter(8, "AllowDeleting", HasWritePermissions);
            // Batch saves go through without a prompt, while deletes still ask for confirmation.
            builder.AddComponentParameter(9, "ShowConfirmDialog", false);
            builder.AddComponentParameter(10, "ShowDeleteConfirmDialog", true);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)BuildColumns);
            builder.CloseComponent();
        }

        private void BuildColumns(RenderTreeBuilder builder)
        {
            // Hidden primary key column that the grid uses to tell rows apart; it holds the id
            // returned by the server when a row is created.
            builder.OpenComponent<GridColumn>(0);
            builder.AddComponentParameter(1, "Field", "Id");
            builder.AddComponentParameter(2, "HeaderText", "ID");
            builder.AddComponentParameter(3, "Visible", false);
            builder.AddComponentParameter(4, "IsPrimaryKey", true);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(5);
            builder.AddComponentParameter(6, "Field", "ResourceType");
            builder.AddComponentParameter(7, "HeaderText", "Resource Type");
            builder.AddComponentParameter(8, "EditType", EditType.DropDownEdit);
            builder.AddComponentParameter(9, "EditorSettings", ResourceTypeEditParams);
            builder.AddComponentParameter(10, "ValidationRules", new ValidationRules { Required = true });
            // The edit template replaces the default editor with a dropdown over the enum values,
            // built by BuildResourceTypeEditor for the row being edited.
            builder.AddAttribute(11, "EditTemplate", (RenderFragment<object>)(context => editBuilder => BuildResourceTypeEditor(editBuilder, context as FmeaMDResourceDto)));
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(12);
            builder.AddComponentParameter(13, "Field", "Department");
            builder.AddComponentParameter(14, "HeaderText", "Department");
            builder.AddComponentParameter(15, "ValidationRules", new ValidationRules { Required = true });
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(16);
            builder.AddComponentParameter(17, "Field", "MeetingCount");
            builder.AddComponentParameter(18, "HeaderText", "Meeting Count");
            builder.AddComponentParameter(19, "Type", ColumnType.Number);
            builder.AddComponentParameter(20, "EditType", EditType.NumericEdit);
            // N0 shows whole numbers with group separators, e.g. 1234 becomes "1,234" in an
            // English culture.
            builder.AddComponentParameter(21, "Format", "N0");
            builder.AddComponentParameter(22, "ValidationRules", new ValidationRules { Required = true, Number = true });
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(23);
            builder.AddComponentParameter(24, "Field", "TimePerMeeting");
            builder.AddComponentParameter(25, "HeaderText", "Time Per Meeting");
            builder.AddComponentParameter(26, "Type", ColumnType.Number);
            builder.AddComponentParameter(27, "EditType", EditType.NumericEdit);
            builder.AddComponentParameter(28, "Format", "N0");
            builder.AddComponentParameter(29, "ValidationRules", new ValidationRules { Required = true, Number = true });
            builder.CloseComponent();

            if (HasWritePermissions)
            {
                // Delete command column, only when the user may write; its button removes the row,
                // which raises OnBatchDelete.
                builder.OpenComponent<GridColumn>(30);
                builder.AddComponentParameter(31, "HeaderText", "Edit");
                builder.AddComponentParameter(32, "Width", "100");
                builder.AddComponentParameter(33, "AllowEditing", false);
                builder.AddAttribute(34, "ChildContent", (RenderFragment)(commandsBuilder =>
                {
                    commandsBuilder.OpenComponent<GridCommandColumns>(0);
                    commandsBuilder.AddAttribute(1, "ChildContent", (RenderFragment)(commandBuilder =>
                    {
                        commandBuilder.OpenComponent<GridCommandColumn>(0);
                        commandBuilder.AddComponentParameter(1, "Type", CommandButtonType.Delete);
                        commandBuilder.AddComponentParameter(2, "ButtonOption", new CommandButtonOptions { IconCss = "e-icons e-delete", CssClass = "e-flat" });
                        commandBuilder.CloseComponent();
                    }));
                    commandsBuilder.CloseComponent();
                }));
                builder.CloseComponent();
            }
        }

        private void BuildResourceTypeEditor(RenderTreeBuilder builder, FmeaMDResourceDto resource)
        {
            // All enum values are listed on every editor render, so a new enum member appears in
            // the dropdown without code changes.
            var resourceTypes = Enum.GetValues(typeof(ResourceTypeEnum)).Cast<ResourceTypeEnum>().ToList();

            builder.OpenComponent<SfDropDownList<ResourceTypeEnum, ResourceTypeEnum>>(0);
            builder.AddComponentParameter(1, "DataSource", resourceTypes);
            builder.AddComponentParameter(2, "Placeholder", "Select Resource Type");
            builder.AddComponentParameter(3, "Value", resource.ResourceType);
            // The chosen value is written straight into the row's DTO, so the grid's batch changes
            // already carry it when saved.
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<ResourceTypeEnum>(this, value => resource.ResourceType = value));
            builder.AddComponentParameter(5, "ValueExpression", (Expression<Func<ResourceTypeEnum>>)(() => resource.ResourceType));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {            
            // The collection constructor does not raise CollectionChanged, so the loaded rows are
            // not posted to the server again.
            resourceList = new ObservableCollection<FmeaMDResourceDto>(await SmartApi.MDResourceByMasterDataIdAsync(MasterDataId));

            // Subscribed only after loading: from here on every insert or removal in the list
            // becomes a server create or delete.
            resourceList.CollectionChanged += DataCollectionChanged;

            foreach (var item in resourceList)
            {
                item.PropertyChanged += DataPropertyChanges;
            }

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Adds a blank row at the top and opens its Department cell for editing.
        /// </summary>
        async Task AddRecord()
        {
            // Check if the grid is currently in edit mode
            if (datagrid.IsEdit)
            {
                // End the edit mode of the grid if it's in edit state
                await InvokeAsync(async () =>
                {
                    await datagrid.EndEditAsync();
                });
            }

            FmeaMDResourceDto newEntry = new FmeaMDResourceDto()
            {
                MasterDataId = MasterDataId
            };

            // The row is created on the server before it is inserted, so it already has its id
            // when CollectionChanged fires and the id-zero check there skips a second create.
            await AddResourceAsync(newEntry);
            resourceList?.Insert(0, newEntry);

            // Gives the grid time to render the inserted row before it is edited.
            await Task.Delay(500); // Adjust delay as needed

            // Call the edit cell method on the current row that is new (this assumes the new row is always at the top)
            if (!datagrid.IsEdit)
            {
                // Row index 0 is the row just inserted at the front of the list.
                await datagrid.EditCellAsync(0, "Department");
            }
        }

        /// <summary>
        /// Returns at once and ends editing on a background task after half a second, but only if
        /// the grid has already left edit mode by then.
        /// </summary>
        private Task CellSavedHandler(CellSavedArgs<FmeaMDResourceDto> args)
        {
            // Reset the edit state after the cell is saved
            if (datagrid != null)
            {
                Task.Run(async () =>
                {
                    await Task.Delay(500); // Adjust delay as needed

                    if (!datagrid.IsEdit)
                    {
                        // Grid calls are routed back onto the component's renderer context through
                        // InvokeAsync, since this code runs on a thread-pool task.
                        await InvokeAsync(async () =>
                        {
                            await datagrid.EndEditAsync();
                        });
                    }
                });
            }

            return Task.CompletedTask;
        }

        public async Task BatchDeleteHandler(BeforeBatchDeleteArgs<FmeaMDResourceDto> args)
        {
            // Removing the row from the list fires DataCollectionChanged, which sends the server
            // delete.
            resourceList?.Remove(args.RowData);
        }

        public async Task BatchSaveHandler(BeforeBatchSaveArgs<FmeaMDResourceDto> args)
        {
            // Only handle updates here, as additions and deletions are handled through CollectionChanged
            if (args.BatchChanges?.ChangedRecords != null)
            {
                foreach (var changedRecords in args.BatchChanges.ChangedRecords)
                {
                    // An id of 0 means the row was never created on the server, so there is
                    // nothing to update for it.
                    if(changedRecords.Id != 0)
                    {
                        // Updates are awaited one at a time in the order the grid reports them.
                        await UpdateResourceAsync(changedRecords); // Updates for modified items
                    }
                }
            }
        }

        // Event handler for collection changes
        private void DataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Handle new added items
            if (e.NewItems != null)
            {
                // Covers both new rows and rows put back after a failed delete; a put-back row has
                // a nonzero id, so only the handler is reattached and no create is sent.
                foreach (FmeaMDResourceDto item in e.NewItems)
                {
                    item.PropertyChanged += DataPropertyChanges; // Attach the property change handler

                    // The create task is not awaited, so the row's id is filled in only when the
                    // server answers.
                    if (item.Id == 0)
                        AddResourceAsync(item);
                }
            }

            // Handle removed items
            if (e.OldItems != null)
            {
                foreach (FmeaMDResourceDto item in e.OldItems)
                {
                    item.PropertyChanged -= DataPropertyChanges; // Detach the property change handler

                    // Perform removal operation
                    _ = DeleteResourceAsync(item);
                }
            }
        }

        // Handle property changes
        private void DataPropertyChanges(object sender, PropertyChangedEventArgs e)
        {

        }

        [Inject]
        private ISmartAPI SmartApi { get; set; }

        /// <summary>
        /// Adds a new resource to the server.
        /// </summary>
        /// <param name="item">The resource item to add.</param>
        private async Task AddResourceAsync(FmeaMDResourceDto item)
        {
            // The owning record id is set again here, so rows added through any path are tied to
            // this table's master record.
            item.MasterDataId = MasterDataId;
            // The id assigned by the server replaces the local id, turning the row from new into
            // existing for BatchSaveHandler.
            item.Id = (await SmartApi.MDResourcePOSTAsync(item)).Id;
        }

        /// <summary>
        /// Updates an existing resource on the server.
        /// </summary>
        /// <param name="item">The resource item to update.</param>
        private async Task UpdateResourceAsync(FmeaMDResourceDto item)
        {
            // Sends the whole DTO as it stands in the grid, keyed by its server id.
            await SmartApi.MDResourcePUTAsync(item.Id, item);
        }

        /// <summary>
        /// Deletes a resource from the server.
        /// </summary>
        /// <param name="item">The resource to delete.</param>
        private async Task DeleteResourceAsync(FmeaMDResourceDto item)
        {
            try
            {
                await SmartApi.MDResourceDELETEAsync(item.Id);
            }
            catch (Exception ex)
            {
                // The server still holds the resource, so its row comes back with the error.
                errorMessage = ex.Message;
                // Adding the row back fires CollectionChanged again; because the row's id is
                // nonzero, only the property handler is reattached.
                resourceList?.Add(item);
                // Needed because this runs after an awaited server call and not inside a grid
                // event, so no render would otherwise follow.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Given to the ResourceType column as its editor settings; the column's edit template
        /// builds its own dropdown from the enum.
        /// </summary>
        public IEditorSettings ResourceTypeEditParams = new DropDownEditCellParams
        {
            Params = new DropDownListModel<object, object>
            {
                DataSource = new List<string> { "Test1" },
                AllowFiltering = true,
                ShowClearButton = true
            }
        };

        /// <summary>
        /// Applied to the component above so it renders with InteractiveAuto, which Blazor runs on
        /// the server or in WebAssembly depending on what is available when it loads.
        /// </summary>
        private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode
            {
                get { return RenderMode.InteractiveAuto; }
            }
        }
    }

    #endregion
}
