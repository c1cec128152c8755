/*
 * Shows and edits the legal requirements that belong to one master-data record, in a batch-edit
 * grid with an add button. Rows are loaded once at start-up, and the grid's handlers then change
 * an observable list. Handlers on that list send each insert and removal to the server, so adding
 * or deleting a row in the list is itself the save. Changed cells are sent as updates only when
 * the grid saves a batch. The add, edit and delete features, the command column and the add button
 * are all present only when HasWritePermissions is true.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using Syncfusion.Blazor.DataForm;
using Syncfusion.Blazor.Grids;
using Microsoft.JSInterop;
using PelreVio.DTO.Fmea;
using PelreVio.DTO;
using System.Collections.ObjectModel;
using Syncfusion.Blazor.Buttons;
namespace PelreVio.Client.Pages.FMEA.MasterData
{
    [Authorize]
    [InteractiveAutoRenderMode]
    public class _2LegalRequirementsTable : ComponentBase
    {
        [Inject] private ILogger<_2LegalRequirementsTable> Logger { get; set; } = default!;
        [Inject] private ISmartAPI SmartApi { get; set; } = default!;

        [Parameter] public int MasterDataId { get; set; }
        [Parameter] public bool HasWritePermissions { get; set; }

        /// <summary>
        /// Stays null until the first load finishes, and BuildRenderTree renders nothing while it
        /// is null. It is also the grid's data source, so inserts and removals here show up in the
        /// grid.
        /// </summary>
        private ObservableCollection<FmeaMDLegalReqDto>? legalReqList { get; set; }
        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it can only be used after the first
        /// render.
        /// </summary>
        private SfGrid<FmeaMDLegalReqDto> datagrid = default!;
        private string errorMessage = string.Empty;

        /// <summary>
        /// Keeps grids for different records apart, for example MasterDataId 7 gives "MDLegalReq_7"
        /// and the target "#MDLegalReq_7", which the add button uses as a CSS selector.
        /// </summary>
        private string GridId => "MDLegalReq_" + MasterDataId.ToString();
        private string GridIdTarget => "#" + GridId;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (legalReqList == null) return;

            // A failed server call shows its error above the grid.
            if (errorMessage != string.Empty)
            {
                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "class", "alert alert-danger");
                builder.AddContent(48, errorMessage);
                builder.CloseElement();
            }

            // The sequence numbers stay fixed for each call site so that Blazor's diffing can
            // match elements between renders, and the alert uses its own range, 46 to 48.
            builder.OpenComponent<SfGrid<FmeaMDLegalReqDto>>(0);
            builder.AddAttribute(1, "DataSource", legalReqList);
            builder.AddAttribute(2, "ID", GridId);
            builder.AddAttribute(3, "AllowPaging", false);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(gridContent =>
            {
                gridContent.OpenComponent<GridEvents<FmeaMDLegalReqDto>>(5);
                gridContent.AddAttribute(6, "CellSaved", EventCallback.Factory.Create<CellSavedArgs<FmeaMDLegalReqDto>>(this, CellSavedHandler));
                gridContent.AddAttribute(7, "OnBatchDelete", EventCallback.Factory.Create<BeforeBatchDeleteArgs<FmeaMDLegalReqDto>>(this, BatchDeleteHandler));
                gridContent.AddAttribute(8, "OnBatchSave", EventCallback.Factory.Create<BeforeBatchSaveArgs<FmeaMDLegalReqDto>>(this, BatchSaveHandler));
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridEditSettings>(9);
                // Batch mode holds cell edits until a batch save, which raises OnBatchSave.
                // ShowConfirmDialog false saves without asking, while deletes still ask for
                // confirmation.
                gridContent.AddAttribute(10, "Mode", EditMode.Batch);
                gridContent.AddAttribute(11, "AllowAdding", HasWritePermissions);
                gridContent.AddAttribute(12, "AllowEditing", HasWritePermissions);
                gridContent.AddAttribute(13, "AllowDeleting", HasWritePermissions);
                gridContent.AddAttribute(14, "ShowConfirmDialog", false);
                gridContent.AddAttribute(15, "ShowDeleteConfirmDialog", true);
                gridContent.CloseComponent();

                gridContent.OpenComponent<GridColumns>(16);
                gridContent.AddAttribute(17, "ChildContent", (RenderFragment)(columns =>
                {
                    columns.OpenComponent<GridColumn>(18);
                    columns.AddAttribute(19, "Field", "Id");
                    columns.AddAttribute(20, "HeaderText", "ID");
                    columns.AddAttribute(21, "Visible", false);
                    // The hidden Id column is the grid's primary key, which it uses to tell rows
                    // apart when it edits or deletes them.
                    columns.AddAttribute(22, "IsPrimaryKey", true);
                    columns.CloseComponent();

                    columns.OpenComponent<GridColumn>(23);
                    columns.AddAttribute(24, "Field", "Requirement");
                    columns.AddAttribute(25, "ValidationRules", new ValidationRules { Required = true });
                    columns.AddAttribute(26, "HeaderText", "Requirement");
                    columns.CloseComponent();

                    if (HasWritePermissions)
                    {
                        columns.OpenComponent<GridColumn>(27);
                        columns.AddAttribute(28, "HeaderText", "Edit");
                        columns.AddAttribute(29, "Width", "100");
                        columns.AddAttribute(30, "AllowEditing", false);
                        columns.AddAttribute(31, "ChildContent", (RenderFragment)(commandColumns =>
                        {
                            commandColumns.OpenComponent<GridCommandColumns>(32);
                            commandColumns.AddAttribute(33, "ChildContent", (RenderFragment)(command =>
                            {
                                command.OpenComponent<GridCommandColumn>(34);
                                command.AddAttribute(35, "Type", CommandButtonType.Delete);
                                command.AddAttribute(36, "ButtonOption", new CommandButtonOptions { IconCss = "e-icons e-delete", CssClass = "e-flat" });
                                command.CloseComponent();
                            }));
                            commandColumns.CloseComponent();
                        }));
                        columns.CloseComponent();
                    }
                }));
                gridContent.CloseComponent();
            }));
            builder.AddComponentReferenceCapture(37, grid => datagrid = (SfGrid<FmeaMDLegalReqDto>)grid);
            builder.CloseComponent();

            if (HasWritePermissions)
            {
                builder.OpenComponent<SfFab>(38);
                builder.AddAttribute(39, "Target", GridIdTarget);
                builder.AddAttribute(40, "IsPrimary", false);
                builder.AddAttribute(41, "CssClass", "e-outline");
                builder.AddAttribute(42, "Position", FabPosition.BottomRight);
                builder.AddAttribute(43, "IconCss", "fab-icons fab-icon-add");
                builder.AddAttribute(44, "title", "Add");
                builder.AddAttribute(45, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRecord));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// The handlers are attached only after the list has been built from the server data, so
        /// loaded rows never reach the code that posts rows with Id 0.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            legalReqList = new ObservableCollection<FmeaMDLegalReqDto>(await SmartApi.MDLegalARegulatoryReqByMasterDataIdAsync(MasterDataId));

            legalReqList.CollectionChanged += DataCollectionChanged;
            foreach (var item in legalReqList)
            {
                item.PropertyChanged += DataPropertyChanges;
            }

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Closes any open edit first so that the pending cell is saved. It then creates the row on
        /// the server before inserting it, so the Id is already set when DataCollectionChanged sees
        /// the insert, and that handler skips a second POST. The new row goes at index 0. After a
        /// 500 ms wait for the grid to render it, its Requirement cell opens for editing, unless
        /// the grid is still in edit mode.
        /// </summary>
        private async Task AddRecord()
        {
            if (datagrid.IsEdit)
            {
                await InvokeAsync(async () => await datagrid.EndEditAsync());
            }
            var newEntry = new FmeaMDLegalReqDto { MasterDataId = MasterDataId};
            await AddLegalRequirementAsync(newEntry);
            legalReqList?.Insert(0, newEntry);
            await Task.Delay(500);
            if (!datagrid.IsEdit) await datagrid.EditCellAsync(0, "Requirement");
        }
        private Task CellSavedHandler(CellSavedArgs<FmeaMDLegalReqDto> args)
        {
            if (datagrid != null) _ = Task.Run(async () =>
            {
                await Task.Delay(500); // Give the grid time to register current edit is completed before ending edit form
                if (!datagrid.IsEdit) await InvokeAsync(async () => await datagrid.EndEditAsync()); // Close it (moves focus to everything after grid in DOM order)
            });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Removing the row from the list raises DataCollectionChanged, and that handler sends the
        /// DELETE to the server.
        /// </summary>
        private async Task BatchDeleteHandler(BeforeBatchDeleteArgs<FmeaMDLegalReqDto> args)
        {
            // Remove the deleted items from the collection
            legalReqList?.Remove(args.RowData);
        }
        /// <summary>
        /// Sends a PUT for each changed record with a nonzero Id. Rows with Id 0 have no server
        /// record yet; new rows get their Id from the POST.
        /// </summary>
        public async Task BatchSaveHandler(BeforeBatchSaveArgs<FmeaMDLegalReqDto> args)
        {
            if (args.BatchChanges != null && args.BatchChanges.ChangedRecords != null)
                foreach (var changedRecord in args.BatchChanges.ChangedRecords)
                {
                    if (changedRecord.Id != 0)
                        await UpdateLegalRequirementAsync(changedRecord);
                }
        }

        /// <summary>
        /// Keeps the server in step with the list. Inserted items with Id 0 are posted, and every
        /// removed item is deleted. These calls are not awaited, so the handler returns before the
        /// server answers. An item that DeleteLegalRequirementAsync adds back after a failure
        /// already has a nonzero Id, so it is only subscribed again and not posted.
        /// </summary>
        private void DataCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (FmeaMDLegalReqDto item in e.NewItems)
                {
                    item.PropertyChanged += DataPropertyChanges;
                    if (item.Id == 0) _ = AddLegalRequirementAsync(item);
                }
            }
            if (e.OldItems != null)
            {
                foreach (FmeaMDLegalReqDto item in e.OldItems)
                {
                    item.PropertyChanged -= DataPropertyChanges;
                    _ = DeleteLegalRequirementAsync(item);
                }
            }
        }
        private void DataPropertyChanges(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Ties the item to this component's master-data record and then copies the Id that the
        /// server gave back onto it. Later updates and deletes use that Id.
        /// </summary>
        private async Task AddLegalRequirementAsync(FmeaMDLegalReqDto item)
        {
            item.MasterDataId = MasterDataId;
            item.Id = (await SmartApi.MDLegalARegulatoryReqPOSTAsync(item)).Id;
        }
        private async Task UpdateLegalRequirementAsync(FmeaMDLegalReqDto item)
        {
            await SmartApi.MDLegalARegulatoryReqPUTAsync(item.Id, item);
        }
        /// <summary>
        /// Only this call catches server errors. The add and update calls let their exceptions pass
        /// to the caller.
        /// </summary>
        private async Task DeleteLegalRequirementAsync(FmeaMDLegalReqDto item)
        {
            try
            {
                await SmartApi.MDLegalARegulatoryReqDELETEAsync(item.Id);
            }
            catch (Exception ex)
            {
                // The server still holds the requirement, so its row comes back with the error.
                errorMessage = ex.Message;
                legalReqList?.Add(item);
                // The error can arrive after the event that started the delete has already been
                // handled, so a re-render is requested explicitly. errorMessage is never cleared
                // here, so the alert stays for the life of the component.
                StateHasChanged();
            }
        }

        /// <summary>
        /// Supplies the InteractiveAuto render mode for the [InteractiveAutoRenderMode] attribute
        /// on the class. With it, the component can run first on the server and later in
        /// WebAssembly.
        /// </summary>
        private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
        }
    }
}
