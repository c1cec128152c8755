/*
 * Loads the comparable-product rows for one master data record and lesson type into an observable
 * collection that a Syncfusion grid edits, and mirrors changes back to the API. Adding items to
 * the collection or removing them from it triggers POST or DELETE calls through
 * DataCollectionChanged. A batch save sends a PUT for each changed row that already has a server
 * Id. An Id of zero marks a row the server has not created yet. The lesson type sets the grid's
 * element id, the count column's unit label and which cell opens for a new row.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using PelreVio.DTO;
using Syncfusion.Blazor.Grids;
using System.Collections.ObjectModel;
using PelreVio.DTO.Fmea;
using static System.Net.WebRequestMethods;

namespace PelreVio.Client.Pages.FMEA.MasterData;

[Authorize]
public partial class _5LLCustomerComplaints : ComponentBase
{
    [Parameter] public int MasterDataId { get; set; }
    [Parameter] public FmeaMDLLComparableProductsDto LessonsLearned { get; set; } = null!;
    [Parameter] public LessonsLearnedTypeEnum LLType { get; set; }
    [Parameter] public bool HasWritePermissions { get; set; }

    private ObservableCollection<FmeaMDLLComparableProductsItemDto>? comparableProductsList { get; set; }

    string TranslationCount = "Count";

    private string errorMessage = string.Empty;

    /// <summary>
    /// For example, type Scrap and parent Id 7 give "Scrap_7", and GridIdTarget turns that into the
    /// selector "#Scrap_7".
    /// </summary>
    private string GridId
        => LLType.ToString() + "_" + LessonsLearned.Id.ToString();

    private string GridIdTarget
    => "#" + GridId;

    SfGrid<FmeaMDLLComparableProductsItemDto>? datagrid;

    protected override async Task OnInitializedAsync()
    {
        comparableProductsList = new ObservableCollection<FmeaMDLLComparableProductsItemDto>(await SmartApi.LLComparableProductItemGETByMasterDataIdAsync(MasterDataId, LLType));

        // The handler is attached after the collection is built from the loaded rows, so those
        // rows raise no Add event and are not posted again.
        comparableProductsList.CollectionChanged += DataCollectionChanged;

        foreach (var item in comparableProductsList)
        {
            item.PropertyChanged += DataPropertyChanges;
        }
        
        // Any type not listed keeps the plain "Count" label.
        TranslationCount = LLType switch
        {
            LessonsLearnedTypeEnum.WarrantyCases => "Count [ppm]",
            LessonsLearnedTypeEnum.CustomerComplaint => "Count [pieces]",
            LessonsLearnedTypeEnum.Scrap => "Count [%]",
            LessonsLearnedTypeEnum.Rework => "Count [%]",
            _ => TranslationCount
        };

        await base.OnInitializedAsync();
    }

    private async Task AddRecord()
    {
        // An open edit is closed before a row is inserted.
        if (datagrid!.IsEdit)
        {
            await InvokeAsync(async () =>
            {
                await datagrid.EndEditAsync();
            });
        }

        var newEntry = new FmeaMDLLComparableProductsItemDto()
        {
            LLComparableProductsId = LessonsLearned.Id,
            Type = LLType,
        };

        // The POST finishes before the insert, so the new item already has a non-zero Id when
        // CollectionChanged sees it and is not posted a second time.
        await AddComparableProductItemAsync(newEntry);
        comparableProductsList?.Insert(0, newEntry);

        await Task.Delay(500);

        // After the pause, row 0 is opened for editing only if no edit has started in the
        // meantime.
        if (!datagrid!.IsEdit)
        {
            var field = LLType == LessonsLearnedTypeEnum.WarrantyCases || LLType == LessonsLearnedTypeEnum.CustomerComplaint
                ? nameof(newEntry.FailureEffect)
                : nameof(newEntry.FailureMode);
            await datagrid.EditCellAsync(0, field);
        }
    }

    private Task CellSavedHandler(CellSavedArgs<FmeaMDLLComparableProductsItemDto> args)
    {
        if (datagrid != null)
        {
            // Runs in the background so the handler returns at once; the grid call goes back
            // through InvokeAsync to the component's dispatcher.
            _ = Task.Run(async () =>
            {
                await Task.Delay(500);
                if (!datagrid.IsEdit)
                {
                    await InvokeAsync(async () =>
                    {
                        await datagrid.EndEditAsync();
                    });
                }
            });
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Removing the row raises CollectionChanged, which sends the DELETE.
    /// </summary>
    private async Task BatchDeleteHandler(BeforeBatchDeleteArgs<FmeaMDLLComparableProductsItemDto> args)
    {
        comparableProductsList?.Remove(args.RowData);
    }

    [Inject]
    private ISmartAPI SmartApi { get; set; } = null!;

    private void DataCollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        // Virtual Record is added
        if (e.NewItems != null)
        {
            foreach (FmeaMDLLComparableProductsItemDto item in e.NewItems)
            {
                item.PropertyChanged += DataPropertyChanges;

                // Rows with a zero Id are created on the server here; rows with an Id, such as a
                // row restored after a failed delete, are only subscribed again.
                if (item.Id == 0)
                {
                    _ = AddComparableProductItemAsync(item);
                }
            }
        }

        // Virtual Record is removed
        if (e.OldItems != null)
        {
            foreach (FmeaMDLLComparableProductsItemDto item in e.OldItems)
            {
                item.PropertyChanged -= DataPropertyChanges;
                // The delete is fire-and-forget; a failure brings the row back and shows its error.
                _ = DeleteComparableProductItemAsync(item);
            }
        }
    }

    public async Task BatchSaveHandler(BeforeBatchSaveArgs<FmeaMDLLComparableProductsItemDto> args)
    {
        // Rows with Id zero are skipped, since they are created through the collection's Add path.
        if (args.BatchChanges != null && args.BatchChanges.ChangedRecords != null)
        {
            foreach (FmeaMDLLComparableProductsItemDto changedItem in args.BatchChanges.ChangedRecords)
            {
                if (changedItem.Id != 0)
                {
                    await UpdateComparableProductItemAsync(changedItem);
                }
            }
        }
    }

    private void DataPropertyChanges(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {

    }


    /// <summary>
    /// Sets the parent Id and type before posting, then stores the Id the server returns.
    /// </summary>
    private async Task AddComparableProductItemAsync(FmeaMDLLComparableProductsItemDto item)
    {
        item.LLComparableProductsId = LessonsLearned.Id;
        item.Type = LLType;

        item.Id = (await SmartApi.MDLLComparableProductItemPOSTAsync(item)).Id;
    }

    private async Task UpdateComparableProductItemAsync(FmeaMDLLComparableProductsItemDto item)
    {
        await SmartApi.MDLLComparableProductItemPUTAsync(item.Id, item);
    }

    private async Task DeleteComparableProductItemAsync(FmeaMDLLComparableProductsItemDto item)
    {
        try
        {
            await SmartApi.MDLLComparableProductItemDELETEAsync(item.Id);
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
            // Adding the item back raises CollectionChanged with an Id that is not zero, so no new
            // POST is made.
            comparableProductsList?.Add(item);
            StateHasChanged();
        }
    }    

}
