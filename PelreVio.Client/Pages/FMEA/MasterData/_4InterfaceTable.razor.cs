/*
 * Shows the interface rows of one master-data record in a batch-editing grid and keeps the server
 * in step with each change. OnInitializedAsync loads the rows for MasterDataId into an
 * ObservableCollection, which is also the grid's data source, and CollectionChanged then makes the
 * server calls: inserted rows with Id 0 are posted and removed rows are deleted. The add button
 * posts a new row before inserting it. Batch delete only removes the row from the collection, and
 * batch save puts the changed rows. A failed delete puts the row back and shows the error above
 * the grid.
 */
namespace PelreVio.Client.Pages.FMEA.MasterData
{
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.Extensions.Logging;

    using Syncfusion.Blazor.Buttons;
    using Syncfusion.Blazor.Grids;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Collections.Specialized;

    using PelreVio.DTO.Fmea;

    /// <summary>
    /// Access to the component requires authorization, and it renders in the auto interactive mode
    /// chosen by the nested attribute at the end of the class.
    /// </summary>
    [Authorize]
    [InteractiveAutoRenderMode]
    public class _4InterfaceTable : ComponentBase
    {
        #region ... Injections ...

        [Inject]
        private ILogger<_4InterfaceTable> Logger { get; set; } = default!;

        /// <summary>
        /// Every server call in this component goes through this client: the initial load by
        /// master-data id, and the POST, PUT and DELETE calls for single rows.
        /// </summary>
        [Inject]
        private ISmartAPI SmartApi { get; set; } = default!;

        #endregion
        #region ... Parameters ...

        [Parameter]
        public int MasterDataId { get; set; }

        /// <summary>
        /// Gates every write path: adding, editing and deleting in the grid settings, the Edit
        /// column with its delete button, and the floating add button.
        /// </summary>
        [Parameter]
        public bool HasWritePermissions { get; set; }

        #endregion
        #region ... Variables ...

        /// <summary>
        /// Filled by the reference capture during rendering, so it stays null until the grid has
        /// rendered once.
        /// </summary>
        private SfGrid<FmeaMDInterfaceDto>? datagrid = null;
        /// <summary>
        /// Stays null until the initial load finishes, and BuildRenderTree renders nothing while it
        /// is null.
        /// </summary>
        private ObservableCollection<FmeaMDInterfaceDto>? interfaceList { get; set; }
        private string errorMessage = string.Empty;

        /// <summary>
        /// Gives each instance its own element id, so several grids can share a page; for
        /// MasterDataId 7 this yields "MDInterface_7", and GridIdTarget turns it into the selector
        /// "#MDInterface_7".
        /// </summary>
        private string GridId => $"MDInterface_{MasterDataId}";
        private string GridIdTarget => $"#{GridId}";

        #endregion

        #region ... Rendering ...

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders nothing until OnInitializedAsync has loaded the rows, so no grid is created
            // over an empty or missing source.
            if (this.interfaceList is null)
                return;

            // A failed server call shows its error above the grid.
            if (this.errorMessage != string.Empty)
            {
                // The error block uses sequence numbers 90–92, kept apart from the grid's 0–43 and
                // the button's 44–51, so the diff stays stable whether or not the block appears.
                builder.OpenElement(90, "div");
                builder.AddAttribute(91, "class", "alert alert-danger");
                builder.AddContent(92, this.errorMessage);
                builder.CloseElement();
            }

            builder.OpenComponent<SfGrid<FmeaMDInterfaceDto>>(0);
            // The same collection instance is handed to the grid, so rows that the handlers insert
            // or remove change the grid's data source directly.
            builder.AddComponentParameter(1, "DataSource", this.interfaceList);
            builder.AddComponentParameter(2, "ID", GridId);
            builder.AddComponentParameter(3, "AllowPaging", false);
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)(gridBuilder =>
            {
                gridBuilder.OpenComponent<GridEvents<FmeaMDInterfaceDto>>(5);
                gridBuilder.AddComponentParameter(6, "CellSaved",
                    EventCallback.Factory.Create<CellSavedArgs<FmeaMDInterfaceDto>>(this, CellSavedHandler));
                gridBuilder.AddComponentParameter(7, "OnBatchDelete",
                    EventCallback.Factory.Create<BeforeBatchDeleteArgs<FmeaMDInterfaceDto>>(this, BatchDeleteHandler));
                gridBuilder.AddComponentParameter(8, "OnBatchSave",
                    EventCallback.Factory.Create<BeforeBatchSaveArgs<FmeaMDInterfaceDto>>(this, BatchSaveHandler));
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridEditSettings>(9);
                // Batch mode collects edits until a save, so persistence happens in
                // BatchSaveHandler rather than per cell; only deletion asks for confirmation.
                gridBuilder.AddComponentParameter(10, "Mode", EditMode.Batch);
                gridBuilder.AddComponentParameter(11, "AllowAdding", HasWritePermissions);
                gridBuilder.AddComponentParameter(12, "AllowEditing", HasWritePermissions);
                gridBuilder.AddComponentParameter(13, "AllowDeleting", HasWritePermissions);
                gridBuilder.AddComponentParameter(14, "ShowConfirmDialog", false);
                gridBuilder.AddComponentParameter(15, "ShowDeleteConfirmDialog", true);
                gridBuilder.CloseComponent();

                gridBuilder.OpenComponent<GridColumns>(16);
                gridBuilder.AddComponentParameter(17, "ChildContent", (RenderFragment)(columnsBuilder =>
                {
                    columnsBuilder.OpenComponent<GridColumn>(18);
                    columnsBuilder.AddComponentParameter(19, "Field", "Id");
                    columnsBuilder.AddComponentParameter(20, "HeaderText", "ID");
                    columnsBuilder.AddComponentParameter(21, "Visible", false);
                    // The hidden Id column is the primary key the grid uses to tell rows apart;
                    // new rows get their Id from the POST before they are inserted.
                    columnsBuilder.AddComponentParameter(22, "IsPrimaryKey", true);
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(23);
                    columnsBuilder.AddComponentParameter(24, "Field", "ExternalConnection");
                    // ExternalConnection is the only column marked as required in the grid, and it
                    // is also the cell AddRecord opens for editing on a new row.
                    columnsBuilder.AddComponentParameter(25, "ValidationRules", new ValidationRules { Required = true });
                    columnsBuilder.AddComponentParameter(26, "HeaderText", "External Connection");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(27);
                    columnsBuilder.AddComponentParameter(28, "Field", "ProductInterface");
                    columnsBuilder.AddComponentParameter(29, "HeaderText", "Product Interface");
                    columnsBuilder.CloseComponent();

                    columnsBuilder.OpenComponent<GridColumn>(30);
                    columnsBuilder.AddComponentParameter(31, "Field", "Responsible");
                    columnsBuilder.AddComponentParameter(32, "HeaderText", "Responsible");
                    columnsBuilder.CloseComponent();

                    if (HasWritePermissions)
                    {
                        columnsBuilder.OpenComponent<GridColumn>(33);
                        columnsBuilder.AddComponentParameter(34, "HeaderText", "Edit");
                        columnsBuilder.AddComponentParameter(35, "Width", "100");
                        columnsBuilder.AddComponentParameter(36, "AllowEditing", false);
                        columnsBuilder.AddComponentParameter(37, "ChildContent", (RenderFragment)(commandsBuilder =>
                        {
                            commandsBuilder.OpenComponent<GridCommandColumns>(38);
                            commandsBuilder.AddComponentParameter(39, "ChildContent", (RenderFragment)(commandBuilder =>
                            {
                                commandBuilder.OpenComponent<GridCommandColumn>(40);
                                commandBuilder.AddComponentParameter(41, "Type", CommandButtonType.Delete);
                                commandBuilder.AddComponentParameter(42, "ButtonOption",
                                    new CommandButtonOptions { IconCss = "e-icons e-delete", CssClass = "e-flat" });
                                commandBuilder.CloseComponent();
                            }));
                            commandsBuilder.CloseComponent();
                        }));
                        columnsBuilder.CloseComponent();
                    }
                }));
                gridBuilder.CloseComponent();
            }));
            // Captures the rendered grid so that AddRecord and CellSavedHandler can call IsEdit,
            // EndEditAsync and EditCellAsync on it.
            builder.AddComponentReferenceCapture(43, component => this.datagrid = (SfGrid<FmeaMDInterfaceDto>)component);
            builder.CloseComponent();

            if (HasWritePermissions)
            {
                builder.OpenComponent<SfFab>(44);
                // The selector points the floating button at this instance's grid element, so it
                // is placed in the bottom-right corner of that grid.
                builder.AddComponentParameter(45, "Target", GridIdTarget);
                builder.AddComponentParameter(46, "IsPrimary", false);
                builder.AddComponentParameter(47, "CssClass", "e-outline");
                builder.AddComponentParameter(48, "Position", FabPosition.BottomRight);
                builder.AddComponentParameter(49, "IconCss", "fab-icons fab-icon-add");
                builder.AddComponentParameter(50, "title", "Add");
                builder.AddComponentParameter(51, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddRecord));
                builder.CloseComponent();
            }
        }

        #endregion
        #region ... Events ...

        protected override async Task OnInitializedAsync()
        {
            // Await the GET before subscribing, so the loaded rows enter through the constructor
            // and raise no CollectionChanged, and none of them is posted again.
            this.interfaceList = new ObservableCollection<FmeaMDInterfaceDto>(await SmartApi.MDInterfaceGETByMasterDataIdAsync(MasterDataId));

            // INotifyCollectionChanged* :)
            this.interfaceList.CollectionChanged += DataCollectionChanged;

            // Loaded rows get their PropertyChanged subscription here; rows added later get it in
            // DataCollectionChanged, and removed rows lose it there.
            foreach (var item in this.interfaceList)
                item.PropertyChanged += DataPropertyChanges;

            await base.OnInitializedAsync();
            return;
        }

        #endregion
        #region ... Methods ...

        /// <summary>
        /// Asynchronously adds a new record to the data grid and initiates editing if possible.
        /// </summary>
        private async Task AddRecord()
        {
            // Closes any open edit first, so the pending cell edit is finished before a new row is
            // put at the top.
            if (this.datagrid.IsEdit)
                await InvokeAsync(async () =>
                {
                    await this.datagrid.EndEditAsync();
                });

            // Create a new entry for the grid
            FmeaMDInterfaceDto newEntry = new()
            {
                MasterDataId = this.MasterDataId,
            };

            // The POST runs before the insert, so the row already has a server Id when
            // CollectionChanged fires and is not posted a second time; if the POST throws, no row
            // is inserted.
            await AddInterfaceAsync(newEntry);

            // Add the new entry to the data source
            this.interfaceList?.Insert(0, newEntry);

            // Wait half a sec
            await Task.Delay(500);

            // Initiate editing for the first cell if not already in edit mode
            if (!this.datagrid.IsEdit)
                await this.datagrid.EditCellAsync(0, "ExternalConnection");
        }

        /// <summary>
        /// After a cell is saved, a background task waits 500 ms and, if the grid then reports that
        /// it is not editing, calls EndEditAsync through InvokeAsync so the grid is touched on the
        /// renderer's context; the handler itself returns right away.
        /// </summary>
        private Task CellSavedHandler(CellSavedArgs<FmeaMDInterfaceDto> args)
        {
            if (this.datagrid is not null)
                Task.Run(async () =>
                {
                    await Task.Delay(500);

                    if (!this.datagrid.IsEdit)
                        await InvokeAsync(async () =>
                        {
                            await this.datagrid.EndEditAsync();
                        });
                });

            return Task.CompletedTask;
        }

        /// <summary>
        /// Deletes a record before the changes are synchronized with the server.
        /// </summary>
        /// <param name="args">contains the record information changed through the Grid features.</param>
        private async Task BatchDeleteHandler(BeforeBatchDeleteArgs<FmeaMDInterfaceDto> args)
        {
            // Delete from data source
            this.interfaceList?.Remove(args.RowData);
            return;
        }

        /// <summary>
        /// In case of CollectionType, the DataSources' change won't be notified to the Grid. In these cases, you need to do the following:
        ///    1. Implement the INotifyCollectionChanged event on CollectionSource
        ///    2. Add "_dataGrid.UpdateModel" on "NotifyCollectionChanged" method or the event.
        /// It will update the added, removed and modified items without refreshing the Grid control.
        /// [Old : https://blazor.syncfusion.com/documentation/datagrid/link-data-source#manually-notifying-the-changes-to-the-grid]
        /// </summary>
        private void DataCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Catch new items added to the ObservableCollection
            if (e.NewItems != null)
                foreach (FmeaMDInterfaceDto issue in e.NewItems)
                {
                    // Subscribing here pairs with the unsubscribe below, so a row that is removed
                    // and put back has only one handler.
                    issue.PropertyChanged += DataPropertyChanges!;

                    // Only rows with no server Id are posted, and this call is not awaited; rows
                    // from AddRecord and rows put back after a failed delete already carry an Id
                    // and are skipped.
                    if (issue.Id == 0)
                        AddInterfaceAsync(issue);
                }

            // Catch removed items from the ObservableCollection
            if (e.OldItems != null)
                foreach (FmeaMDInterfaceDto? item in e.OldItems)
                {
                    // Remove the PropertyChanged handller for the given property
                    item.PropertyChanged -= DataPropertyChanges!;

                    // The task is discarded, so DeleteInterfaceAsync handles its own failure by
                    // putting the row back.
                    _ = DeleteInterfaceAsync(item);
                }

            return;
        }

        /// <summary>
        /// Handles the <see cref="SfGrid{TValue}"/> component's BatchSave event.
        /// </summary>
        public async Task BatchSaveHandler(BeforeBatchSaveArgs<FmeaMDInterfaceDto> args)
        {
            // Edit from data source
            if (args.BatchChanges is not null && args.BatchChanges.ChangedRecords is not null)
                foreach (FmeaMDInterfaceDto item in args.BatchChanges.ChangedRecords)
                {
                    // Rows still at Id 0 have no server record yet and are left out; the PUT calls
                    // run one after another, in the order of ChangedRecords.
                    if (item.Id != 0)
                        await UpdateInterfaceAsync(item);
                }

            return;
        }

        /// <summary>
        /// Catch changes of the ObservableCollection's items properties
        /// </summary>
        private void DataPropertyChanges(object? sender, PropertyChangedEventArgs e)
        {
            return;
        }

        #endregion
        #region ... API Calls ...

        /// <summary>
        /// Add interface as an asynchronous operation.
        /// </summary>
        /// <param name="item">The interface to be added.</param>

        private async Task AddInterfaceAsync(FmeaMDInterfaceDto item)
        {
            // Sets the parent id again, so a row inserted without it is still posted under this
            // component's master data.
            item.MasterDataId = MasterDataId;

            // The Id from the response is written onto the same object the grid shows, so later
            // PUT and DELETE calls use the server's key.
            item.Id = (await SmartApi.MDInterfacePOSTAsync(item)).Id;
        }

        /// <summary>
        /// Update interface as an asynchronous operation.
        /// </summary>
        /// <param name="item">The interface to be updated.</param>
        private async Task UpdateInterfaceAsync(FmeaMDInterfaceDto item)
        {
            // Sends the whole row with its Id as the key, so every column, edited or not, goes to
            // the server.
            await SmartApi.MDInterfacePUTAsync(item.Id, item);
        }

        /// <summary>
        /// Delete interface as an asynchronous operation.
        /// </summary>
        /// <param name="item">The interface to be deleted.</param>
        private async Task DeleteInterfaceAsync(FmeaMDInterfaceDto item)
        {
            try
            {
                await SmartApi.MDInterfaceDELETEAsync(item.Id);
            }
            catch (Exception ex)
            {
                // The server still holds the interface, so its row comes back with the error.
                this.errorMessage = ex.Message;
                // Add appends, so the row that comes back appears at the end of the grid, not in
                // its former place; the CollectionChanged this raises subscribes the row again but
                // does not post it, since its Id is not 0.
                this.interfaceList?.Add(item);
                // Requests a render, so the error block appears above the grid.
                StateHasChanged();
            }
        }

        #endregion

        /// <summary>
        /// Lets the class attribute above select the auto interactive render mode for this
        /// component.
        /// </summary>
        private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
        {
            public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
        }
    }
}
