/*
 * Serves one user's role assignments to a Syncfusion data-bound component through ISmartAPI.
 * ReadAsync fetches the whole list on every read, keeps it in roleUsers, and then sorts and pages
 * it in memory. InsertAsync and RemoveAsync call the API and then patch that kept list. Reads get
 * the user id from a request parameter, while inserts get it from the DataManager key.
 */
using PelreVio.DTO.Global;

using Syncfusion.Blazor;
using Syncfusion.Blazor.Data;

using System.Collections;

namespace PelreVio.Client.Pages.Global.User;

public class RoleUserAdapter: DataAdaptor {

    private readonly ISmartAPI SmartApi;

    /// <summary>
    /// Null until the first ReadAsync. RemoveAsync calls RemoveAll on it without a null check, so
    /// it relies on a read having happened first.
    /// </summary>
    private List<RoleUserDto> roleUsers { get; set; }

    public RoleUserAdapter(ISmartAPI smartAPI) {
        SmartApi = smartAPI;
    }

    /*
      Superclass: https://help.syncfusion.com/cr/blazor/Syncfusion.Blazor.DataAdaptor.html
      Blazor WebAPI Adaptor: https://blazor.syncfusion.com/documentation/data/adaptors#blazor-webapi-adaptor
     */
    public override async Task<object> ReadAsync(DataManagerRequest dataManagerRequest, string? key = null) {
        object userId;
        // If the parameter is missing, userId stays null and the string cast passes null on to the
        // API.
        dataManagerRequest.Params.TryGetValue(UserRoleIndex.ParamUserId, out userId);
        // If the fetch fails, the exception goes on to the grid as a failed read, so neither the
        // list of an earlier read nor a null list is shown in its place.
        try {
            roleUsers = (await SmartApi.RoleUserByUserIdAsync((string)userId)).ToList();
        } catch (Exception) {
            throw;
        }
        // Sorting runs before skip and take, so a page is cut from the sorted list. For example,
        // with 25 rows, Skip 10 and Take 10, rows 11–20 are returned.
        IEnumerable<RoleUserDto> data = roleUsers;
        if (dataManagerRequest.Sorted?.Count > 0) {
            data = DataOperations.PerformSorting(data, dataManagerRequest.Sorted);
        }
        if (dataManagerRequest.Skip != 0) {
            data = DataOperations.PerformSkip(data, dataManagerRequest.Skip);
        }
        if (dataManagerRequest.Take != 0) {
            data = DataOperations.PerformTake(data, dataManagerRequest.Take);
        }
        // Count is taken from the full list, not the page, so a pager still sees 25 in the example
        // above.
        return dataManagerRequest.RequiresCounts ? new DataResult() { Result = data, Count = roleUsers.Count } : data;
    }
    public override async Task<object> InsertAsync(DataManager dataManager, object value, string key)
    {
        try
        {
            (value as RoleUserDto).UserId = dataManager.Key;
            RoleUserDto response = await SmartApi.RoleUserPOSTAsync(value as RoleUserDto);
            if (response is not null && roleUsers is not null)
            {
                roleUsers.Add(response);
            }
            return response;
        }
        catch (Exception ex)
        {
            throw ex;
        }
    }

    public override async Task<object> RemoveAsync(DataManager dataManager, object value, string keyField, string key)
    {
        // The removed row is identified only by the boxed int key.
        int id = (int)value;
        await SmartApi.RoleUserDELETEAsync(id);
        roleUsers.RemoveAll(d => d.RoleUserId == id);
        return value;
    }
    /// <summary>
    /// Returns the edited row unchanged and makes no API call.
    /// </summary>
    public override async Task<object> UpdateAsync(DataManager dataManager, object value, string keyField, string key)
    {
        try{
            return value;
        }catch(Exception ex){
            throw ex;
        }
        
    }
}
