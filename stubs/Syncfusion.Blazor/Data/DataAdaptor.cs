// Stand-in for the data adaptor types of the Syncfusion.Blazor component library (root namespace).
namespace Syncfusion.Blazor;

using Syncfusion.Blazor.Data;

/// <summary>How a data manager gets its rows; only the custom adaptor (a DataAdaptor from DI) exists.</summary>
public enum Adaptors
{
    CustomAdaptor,
}

/// <summary>Base of the client's adaptors: a grid with a data manager reads and writes through it.</summary>
public abstract class DataAdaptor
{
    /// <summary>Returns a DataResult or a plain IEnumerable of the rows.</summary>
    public abstract Task<object?> ReadAsync(DataManagerRequest dataManagerRequest, string? key = null);

    public abstract Task<object?> InsertAsync(DataManager dataManager, object? value, string? key);

    public abstract Task<object?> UpdateAsync(DataManager dataManager, object value, string? keyField, string? key);

    /// <summary>Gets the primary key value of the row to remove.</summary>
    public abstract Task<object?> RemoveAsync(DataManager dataManager, object? value, string? keyField, string? key);
}

/// <summary>What a grid asks its adaptor for: the query's params, and counts.</summary>
public class DataManagerRequest
{
    public IDictionary<string, object> Params { get; set; } = new Dictionary<string, object>();

    public bool RequiresCounts { get; set; }

    public int Skip { get; set; }

    public int Take { get; set; }

    public List<Sort>? Sorted { get; set; }
}
