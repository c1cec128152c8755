// Stand-in for the events of the Syncfusion.Blazor grid and their arguments.
namespace Syncfusion.Blazor.Grids;

using Microsoft.AspNetCore.Components;

/// <summary>Child of SfGrid&lt;TValue&gt; holding the grid's event callbacks.</summary>
public class GridEvents<TValue> : ComponentBase
{
    [CascadingParameter] internal IGridParent? Grid { get; set; }

    /// <summary>Batch mode: a cell's value was written into its row.</summary>
    [Parameter] public EventCallback<CellSavedArgs<TValue>> CellSaved { get; set; }

    /// <summary>Batch mode: EndEditAsync hands over the changed rows.</summary>
    [Parameter] public EventCallback<BeforeBatchSaveArgs<TValue>> OnBatchSave { get; set; }

    /// <summary>Batch mode: a row is deleted.</summary>
    [Parameter] public EventCallback<BeforeBatchDeleteArgs<TValue>> OnBatchDelete { get; set; }

    /// <summary>A new row was created and is about to be edited.</summary>
    [Parameter] public EventCallback<RowCreatingEventArgs<TValue>> RowCreating { get; set; }

    /// <summary>Normal/dialog mode: rows are about to be deleted; Cancel keeps them.</summary>
    [Parameter] public EventCallback<RowDeletingEventArgs<TValue>> RowDeleting { get; set; }

    [Parameter] public EventCallback<RecordClickEventArgs<TValue>> OnRecordClick { get; set; }

    [Parameter] public EventCallback<CommandClickEventArgs<TValue>> CommandClicked { get; set; }

    /// <summary>Called for each cell while the grid renders.</summary>
    [Parameter] public Action<QueryCellInfoEventArgs<TValue>>? QueryCellInfo { get; set; }

    protected override void OnInitialized() => Grid?.SetEvents(this);
}

public class CellSavedArgs<TValue>
{
    public string ColumnName { get; set; } = "";

    public TValue Data { get; set; } = default!;

    public object? Value { get; set; }
}

public class BeforeBatchSaveArgs<TValue>
{
    public BatchChanges<TValue> BatchChanges { get; set; } = new();
}

public class BatchChanges<TValue>
{
    public List<TValue> ChangedRecords { get; set; } = new();
}

public class BeforeBatchDeleteArgs<TValue>
{
    public TValue RowData { get; set; } = default!;
}

public class RowCreatingEventArgs<TValue>
{
    public TValue Data { get; set; } = default!;
}

public class RowDeletingEventArgs<TValue>
{
    public List<TValue> Datas { get; set; } = new();

    public bool Cancel { get; set; }
}

public class RecordClickEventArgs<TValue>
{
    public GridColumn Column { get; set; } = default!;

    public TValue RowData { get; set; } = default!;
}

public class CommandClickEventArgs<TValue>
{
    public GridCommandColumn CommandColumn { get; set; } = default!;

    public TValue RowData { get; set; } = default!;
}

public class QueryCellInfoEventArgs<TValue>
{
    /// <summary>The cell's column; AllowEditing set here counts for this cell only.</summary>
    public GridColumn Column { get; set; } = default!;

    public TValue Data { get; set; } = default!;

    public GridCell Cell { get; set; } = new();
}

/// <summary>Classes, styles and attributes that QueryCellInfo puts on a cell's td.</summary>
public class GridCell
{
    internal List<string> Classes { get; } = new();

    internal List<string> Styles { get; } = new();

    internal Dictionary<string, object> Attributes { get; } = new();

    public void AddClass(string[] classNames) => Classes.AddRange(classNames);

    public void AddStyle(string[] styles) => Styles.AddRange(styles);

    public void SetAttribute(Dictionary<string, object> attributes)
    {
        foreach (var (name, value) in attributes) Attributes[name] = value;
    }
}
