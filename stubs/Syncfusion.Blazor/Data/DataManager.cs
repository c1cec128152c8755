// Stand-in for the data manager types of the Syncfusion.Blazor component library.
namespace Syncfusion.Blazor.Data;

using System.Collections;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Syncfusion.Blazor.Grids;

/// <summary>Holds the key and the adaptor of a grid's data manager; adaptors receive it.</summary>
public class DataManager : ComponentBase
{
    private DataAdaptor? adaptor;

    [Inject] private IServiceProvider Services { get; set; } = default!;

    [Parameter] public string? Key { get; set; }

    [Parameter] public Adaptors Adaptor { get; set; }

    /// <summary>The DataAdaptor type; the instance is taken from DI (or built with DI's help).</summary>
    [Parameter] public Type? AdaptorInstance { get; set; }

    internal DataAdaptor GetAdaptor() => adaptor ??= (DataAdaptor)(Services.GetService(AdaptorInstance!)
        ?? ActivatorUtilities.CreateInstance(Services, AdaptorInstance!));
}

/// <summary>Child of SfGrid: the grid then reads its rows through the adaptor instead of DataSource.</summary>
public class SfDataManager : DataManager
{
    [CascadingParameter] internal IGridParent? Grid { get; set; }

    protected override Task OnInitializedAsync() => Grid?.SetDataManagerAsync(this) ?? Task.CompletedTask;
}

/// <summary>Extra parameters a grid passes to its adaptor in DataManagerRequest.Params.</summary>
public class Query
{
    public Dictionary<string, object> Params { get; } = new();

    /// <summary>Adds the parameter, overwriting an earlier value of the same key.</summary>
    public Query AddParams(string key, object? value)
    {
        Params[key] = value!;
        return this;
    }
}

/// <summary>Rows plus the total count, as an adaptor's ReadAsync may return them.</summary>
public class DataResult
{
    public IEnumerable? Result { get; set; }

    public int Count { get; set; }
}

/// <summary>One sort order of a request: a property name and "ascending"/"descending".</summary>
public class Sort
{
    public string Name { get; set; } = "";

    public string Direction { get; set; } = "ascending";
}

/// <summary>The list operations the client's adaptors apply to a request.</summary>
public static class DataOperations
{
    public static IEnumerable<T> PerformSorting<T>(IEnumerable<T> data, List<Sort> sorted)
    {
        IOrderedEnumerable<T>? ordered = null;
        foreach (var sort in sorted)
        {
            Func<T, object?> key = item => FieldPath.Get(item, sort.Name);
            var descending = sort.Direction.StartsWith("desc", StringComparison.OrdinalIgnoreCase);
            ordered = ordered == null
                ? (descending ? data.OrderByDescending(key) : data.OrderBy(key))
                : (descending ? ordered.ThenByDescending(key) : ordered.ThenBy(key));
        }
        return ordered ?? data;
    }

    public static IEnumerable<T> PerformSkip<T>(IEnumerable<T> data, int skip) => data.Skip(skip);

    public static IEnumerable<T> PerformTake<T>(IEnumerable<T> data, int take) => data.Take(take);
}
