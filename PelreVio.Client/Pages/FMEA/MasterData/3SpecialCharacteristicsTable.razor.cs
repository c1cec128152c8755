/*
 * Shows an editable Syncfusion grid of the special characteristics that belong to one master-data
 * id, and mirrors each edit to the server through SmartApi. OnInitializedAsync loads the rows into
 * an ObservableCollection, and that collection drives the server calls. Items added with an id of
 * 0 are posted, removed items are deleted, and the grid's batch save puts changed rows that
 * already have an id. Rendering is built by hand in BuildRenderTree and its nested fragments.
 * Write permission decides whether the add button, the edit flags and the delete column appear.
 */
using PelreVio.DTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using PelreVio.DTO.Fmea;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using System.Collections.ObjectModel;

namespace PelreVio.Client.Pages.FMEA.MasterData
{
    /// <summary>
    /// Only authenticated users can reach the component, and the nested attribute below gives it
    /// the InteractiveAuto render mode.
    /// </summary>
    [Authorize]
    [_3SpecialCharacteristicsTable.InteractiveAutoRenderMode]
    public class _3SpecialCharacteristicsTable : ComponentBase
    {
        [Inject]
        private ILogger<_3SpecialCharacteristicsTable> Logger { get; set; } = default!;

        [Inject]
        private ISmartAPI SmartApi { get; set; } = default!;

        [Parameter]
        public int MasterDataId { get; set; }

        [Parameter]
        public bool HasWritePermissions { get; set; }

        /// <summary>
        /// Set by the reference capture in BuildRenderTree, so it is only usable after the first
        /// render that draws the grid.
        /// </summary>
        private SfGrid<FmeaMDSpecialCharacteristicDto> datagrid;

        /// <summary>
        /// Null until OnInitializedAsync finishes loading, and BuildRenderTree draws nothing while
        /// it is null.
        /// </summary>
        private ObservableCollection<FmeaMDSpecialCharacteristicDto>? specialCharList { get; set; }

        private string errorMessage = string.Empty;

        /// <summary>
        /// Gives each grid an element id that differs per MasterDataId, and the add button targets
        /// that id. For example, MasterDataId 7 yields "MDSpecialChar_7" and the target
        /// "#MDSpecialChar_7".
        /// </summary>
        private string GridId => $"MDSpecialChar_{MasterDataId}";
        private string GridIdTarget => "#" + GridId;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (specialCharList == null)
                return;

            // A failed server call shows its error above the grid.
            if (errorMessage != string.Empty)
            {
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "class", "alert alert-danger");
                builder.AddContent(16, errorMessage);
                builder.CloseElement();
            }

            // Binds the grid directly to the observable collection, so rows the grid adds or
            // removes pass through DataCollectionChanged.
            builder.OpenComponent<SfGrid<FmeaMDSpecialCharacteristicDto>>(0);
            builder.AddComponentParameter(1, "DataSource", specialCharList);
            builder.AddComponentParameter(2, "ID", GridId);
            builder.AddComponentParameter(3, "AllowPaging", false);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)RenderGridContent);
            builder.AddComponentReferenceCapture(5, grid => datagrid = (SfGrid<FmeaMDSpecialCharacteristicDto>)grid);
            builder.CloseComponent();

            // The floating add button is anchored to the grid through GridIdTarget and is only
            // drawn for users who may write.
            if (HasWritePermissions)
            {
                builder.OpenComponent<SfFab>(6);
                builder.AddComponentParameter(7, "Target", GridIdTarget);
                builder.AddComponentParameter(8, "IsPrimary", false);
                builder.AddComponentParameter(9, "CssClass", "e-outline");
                builder.AddComponentParameter(10, "Position", FabPosition.BottomRight);
                builder.AddComponentParameter(11, "IconCss", "fab-icons fab-icon-add");
                builder.AddComponentParameter(12, "Title", "Add");
                builder.AddComponentParameter(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRecord));
                builder.CloseComponent();
            }
        }

        private void RenderGridContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridEvents<FmeaMDSpecialCharacteristicDto>>(0);
            // Wires the three grid events that turn cell edits, deletes and batch saves into
            // collection changes or server calls.
            builder.AddComponentParameter(1, "CellSaved", EventCallback.Factory.Create<CellSavedArgs<FmeaMDSpecialCharacteristicDto>>(this, CellSavedHandler));
            builder.AddComponentParameter(2, "OnBatchDelete", EventCallback.Factory.Create<BeforeBatchDeleteArgs<FmeaMDSpecialCharacteristicDto>>(this, BatchDeleteHandler));
            builder.AddComponentParameter(3, "OnBatchSave", EventCallback.Factory.Create<BeforeBatchSaveArgs<FmeaMDSpecialCharacteristicDto>>(this, BatchSaveHandler));
            builder.CloseComponent();

            builder.OpenComponent<GridEditSettings>(4);
            // In batch mode, edits are held until the batch is saved, and BatchSaveHandler then
            // pushes the changed rows.
            builder.AddComponentParameter(5, "Mode", EditMode.Batch);
            builder.AddComponentParameter(6, "AllowAdding", HasWritePermissions);
            builder.AddComponentParameter(7, "AllowEditing", HasWritePermissions);
            builder.AddComponentParameter(8, "AllowDeleting", HasWritePermissions);
            builder.AddComponentParameter(9, "ShowConfirmDialog", false);
            builder.AddComponentParameter(10, "ShowDeleteConfirmDialog", true);
            builder.CloseComponent();

            builder.OpenComponent<GridColumns>(11);
            builder.AddAttribute(12, "ChildContent", (RenderFragment)RenderColumns);
            builder.CloseComponent();
        }

        private void RenderColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridColumn>(0);
            builder.AddComponentParameter(1, "Field", "SpecialCharacteristicId");
            builder.AddComponentParameter(2, "HeaderText", "ID");
            builder.AddComponentParameter(3, "Visible", false);
            // The hidden server id is the primary key that the grid uses to tell rows apart.
            builder.AddComponentParameter(4, "IsPrimaryKey", true);
            builder.CloseComponent();

            builder.OpenComponent<GridColumn>(5);
            builder.AddComponentParameter(6, "Field", "Name");
            builder.AddComponentParameter(7, "ValidationRules", new ValidationRules { Required = true });
            builder.AddComponentParameter(8, "HeaderText", "Name");
            builder.CloseComponent();

            if (HasWritePermissions)
            {
                builder.OpenComponent<GridColumn>(9);
                builder.AddComponentParameter(10, "HeaderText", "Edit");
                builder.AddComponentParameter(11, "Width", "100");
                builder.AddComponentParameter(12, "AllowEditing", false);
                builder.AddAttribute(13, "ChildContent", (RenderFragment)RenderCommandColumns);
                builder.CloseComponent();
            }
        }

        private void RenderCommandColumns(RenderTreeBuilder builder)
        {
            builder.OpenComponent<GridCommandColumns>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(commands =>
            {
                commands.OpenComponent<GridCommandColumn>(0);
                commands.AddComponentParameter(1, "Type", CommandButtonType.Delete);
                commands.AddComponentParameter(2, "ButtonOption", new CommandButtonOptions { IconCss = "e-icons e-delete", CssClass = "e-flat" });
                commands.CloseComponent();
            }));
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Waits for the server list before any rendering, and wraps it so that later inserts
            // and removals raise CollectionChanged.
            specialCharList = new ObservableCollection<FmeaMDSpecialCharacteristicDto>(await SmartApi.MDSpecialCharacteristicByMasterDataIdAsync(MasterDataId));
            specialCharList.CollectionChanged += DataCollectionChanged;
            foreach (var product in specialCharList)
            {
                product.PropertyChanged += DataPropertyChanges;
            }

            await base.OnInitializedAsync();
        }

        /// <summary>
        /// Any edit in progress is closed first, so the new row does not interrupt an open cell.
        /// </summary>
        private async Task AddRecord()
        {
            if (datagrid.IsEdit)
            {
                await InvokeAsync(async () => { await datagrid.EndEditAsync(); });
            }
            FmeaMDSpecialCharacteristicDto newEntry = new FmeaMDSpecialCharacteristicDto { MasterDataId = MasterDataId };

            // Posts before inserting, so the entry already carries the id that the server
            // assigned. When the insert then reaches DataCollectionChanged, the id is nonzero and
            // no second post follows.
            await AddSpecialCharacteristicAsync(newEntry);
            //Shifted new records to top and added to Observable collection
            specialCharList?.Insert(0, newEntry);

            // Gives the grid time to render the inserted row before row 0's Name cell is put into
            // edit.
            await Task.Delay(500);
            if (!datagrid.IsEdit)
            {
                await datagrid.EditCellAsync(0, "Name");
            }
        }

        /// <summary>
        /// Returns at once and leaves the follow-up to a background task, so the grid's save event
        /// is not held up.
        /// </summary>
        private Task CellSavedHandler(CellSavedArgs<FmeaMDSpecialCharacteristicDto> args)
        {
            if(datagrid != null)
            {
                _ = Task.Run(async () =>
                {
                    // After the pause, the edit is ended only if no other cell has been opened in
                    // the meantime. InvokeAsync moves the call back onto the component's render
                    // context.
                    await Task.Delay(500);
                    if (!datagrid.IsEdit)
                    {
                        await InvokeAsync(async () => { await datagrid.EndEditAsync(); });
                    }
                });
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Removing the row from the collection is enough here, because DataCollectionChanged
        /// issues the server delete.
        /// </summary>
        private async Task BatchDeleteHandler(BeforeBatchDeleteArgs<FmeaMDSpecialCharacteristicDto> args)
        {
            specialCharList?.Remove(args.RowData);

        }

        private void DataCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {

            // New items get the property handler. Those still at id 0 have not been stored yet, so
            // they are posted here without awaiting.
            if (e.NewItems != null)
            {
                foreach (FmeaMDSpecialCharacteristicDto product in e.NewItems)
                {
                    product.PropertyChanged += DataPropertyChanges;
                    if (product.SpecialCharacteristicId == 0)
                        AddSpecialCharacteristicAsync(product);
                }
            }

            if (e.OldItems != null)
            {
                
                // Each removed item is detached and deleted on the server without awaiting. A
                // failed delete puts it back, and because its id is nonzero, that re-add does not
                // post it again.
                foreach (FmeaMDSpecialCharacteristicDto product in e.OldItems)
                {
                    product.PropertyChanged -= DataPropertyChanges;

                    _ = DeleteSpecialCharacteristicAsync(product);
                }
            }
        }

        public async Task BatchSaveHandler(BeforeBatchSaveArgs<FmeaMDSpecialCharacteristicDto> args)
        {
            // Check if BatchChanges and ChangedRecords are not null before proceeding
            if (args.BatchChanges != null && args.BatchChanges.ChangedRecords != null)
            {
                // Rows with id 0 are skipped because they have not been stored yet, and only
                // stored rows are sent as updates.
                foreach (FmeaMDSpecialCharacteristicDto product in args.BatchChanges.ChangedRecords)
                {
                    if (product.SpecialCharacteristicId != 0)
                        await UpdateSpecialCharacteristicAsync(product);
                }
            }
        }

        private void DataPropertyChanges(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

        }

        #region SpecialCharacteristic CRUD
        private async Task AddSpecialCharacteristicAsync(FmeaMDSpecialCharacteristicDto item)
        {
            // Forces the entry onto this table's master data, whatever value it carried before.
            item.MasterDataId = MasterDataId;
            // Copies back only the id from the server's reply, so the other fields the grid shows
            // stay as the user entered them.
            item.SpecialCharacteristicId = (await SmartApi.MDSpecialCharacteristicPOSTAsync(item)).SpecialCharacteristicId;
        }
        private async Task UpdateSpecialCharacteristicAsync(FmeaMDSpecialCharacteristicDto item)
        {
            await SmartApi.MDSpecialCharacteristicPUTAsync(item.SpecialCharacteristicId, item);
        }
        private async Task DeleteSpecialCharacteristicAsync(FmeaMDSpecialCharacteristicDto item)
        {
            try
            {
                await SmartApi.MDSpecialCharacteristicDELETEAsync(item.SpecialCharacteristicId);
            }
            catch (Exception ex)
            {
                // The server still holds the entry, so its row comes back with the error.
                errorMessage = ex.Message;
                // Adding the item back raises CollectionChanged, which reattaches the property
                // handler, and StateHasChanged then draws the error banner.
                specialCharList?.Add(item);
                StateHasChanged();
            }
        }

        #endregion

        /// <summary>
        /// Lets the component declare its render mode as an attribute. RenderModeAttribute reads
        /// Mode, which here returns InteractiveAuto.
        /// </summary>
        private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
        }
    }
}
