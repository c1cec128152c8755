// Stand-in for the grid of the Syncfusion.Blazor component library: state, editing and events
// (the markup is in SfGrid.razor).
namespace Syncfusion.Blazor.Grids;

using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Syncfusion.Blazor.Data;

public partial class SfGrid<TValue> : IGridParent, IDisposable
{
    private readonly List<GridColumn> columns = new();
    private readonly List<TValue> changedRecords = new();
    private readonly Dictionary<string, string?> editValues = new();
    private readonly Dictionary<string, string?> startValues = new();
    private readonly Dictionary<string, string> errors = new();
    private readonly Dictionary<(int Row, GridColumn Column), bool> cellEditable = new();
    private GridEditSettings? settings;
    private GridEvents<TValue>? events;
    private DataManager? dataManager;
    private List<TValue> loadedRows = new();
    private INotifyCollectionChanged? watched;
    private TValue? selected;
    private TValue? editItem;
    private string? editField;
    private bool editing;
    private bool isNew;
    private bool focusEditor;
    private ElementReference editorRef;
    private bool disposed;

    [Inject] private IJSRuntime JS { get; set; } = default!;

    /// <summary>The rows; an INotifyCollectionChanged source is watched. Unused with a data manager.</summary>
    [Parameter] public IEnumerable<TValue>? DataSource { get; set; }

    [Parameter] public string? ID { get; set; }

    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Its params go to the data manager's adaptor with each read.</summary>
    [Parameter] public Query? Query { get; set; }

    /// <summary>Names of toolbar buttons: Add, Edit, Delete, Update, Cancel.</summary>
    [Parameter] public IEnumerable<object>? Toolbar { get; set; }

    [Parameter] public string? Height { get; set; }

    [Parameter] public string? Width { get; set; }

    [Parameter] public bool AllowSelection { get; set; } = true;

    // Accepted for the markup that sets them; the stand-in shows all rows as given, without paging,
    // sorting, grouping, filtering, reordering, resizing or a column menu.
    [Parameter] public bool AllowPaging { get; set; }

    [Parameter] public bool AllowSorting { get; set; }

    [Parameter] public bool AllowGrouping { get; set; }

    [Parameter] public bool AllowFiltering { get; set; }

    [Parameter] public bool AllowReordering { get; set; }

    [Parameter] public bool AllowResizing { get; set; }

    [Parameter] public bool AllowTextWrap { get; set; }

    [Parameter] public bool ShowColumnMenu { get; set; }

    [Parameter] public bool AllowExcelExport { get; set; }

    [Parameter] public bool AllowPdfExport { get; set; }

    /// <summary>True while a cell (batch mode) or a row (normal and dialog mode) is being edited.</summary>
    public bool IsEdit => editing;

    private EditMode Mode => settings?.Mode ?? EditMode.Normal;

    /// <summary>Reads the rows again through the data manager, or renders the DataSource again.</summary>
    public async Task Refresh()
    {
        if (dataManager != null) await ReadAsync();
        else await InvokeAsync(StateHasChanged);
    }

    /// <summary>Batch mode: opens the editor of the cell in row rowIndex and column field.</summary>
    public async Task EditCellAsync(int rowIndex, string field)
    {
        var rows = CurrentRows();
        var column = Leaves(columns).FirstOrDefault(c => c.Field == field);
        if (rowIndex < 0 || rowIndex >= rows.Count || column == null || !CanEditCell(rowIndex, column)) return;
        if (editing && !await SaveCellAsync()) return;
        StartEdit(rows[rowIndex], column.Field, false);
    }

    /// <summary>
    /// Batch mode: saves the open cell, then raises OnBatchSave with the changed rows and forgets
    /// them. Normal and dialog mode: saves the edited row.
    /// </summary>
    public async Task EndEditAsync()
    {
        if (Mode != EditMode.Batch)
        {
            await SaveRowAsync();
            return;
        }
        if (!await SaveCellAsync()) return;
        // Here BatchChanges carries only the changed records. Syncfusion's BatchChanges also lists
        // the added and the deleted records.
        var args = new BeforeBatchSaveArgs<TValue>();
        args.BatchChanges.ChangedRecords.AddRange(changedRecords);
        changedRecords.Clear();
        if (events != null) await events.OnBatchSave.InvokeAsync(args);
    }

    // The exports are offered only by buttons the client renders disabled; they do nothing here.
    public Task ExportToExcelAsync(ExcelExportProperties? properties = null) => Task.CompletedTask;

    public Task ExportToPdfAsync() => Task.CompletedTask;

    public Task ExportToCsvAsync() => Task.CompletedTask;

    void IGridParent.AddColumn(GridColumn column)
    {
        columns.Add(column);
        RenderAgain();
    }

    void IGridParent.RemoveColumn(GridColumn column)
    {
        columns.Remove(column);
        RenderAgain();
    }

    void IGridParent.SetEditSettings(GridEditSettings settings) => this.settings = settings;

    void IGridParent.SetEvents(object events) => this.events = (GridEvents<TValue>)events;

    async Task IGridParent.SetDataManagerAsync(DataManager dataManager)
    {
        this.dataManager = dataManager;
        await ReadAsync();
    }

    void IGridParent.ChildChanged() => RenderAgain();

    public void Dispose()
    {
        disposed = true;
        if (watched != null) watched.CollectionChanged -= OnCollectionChanged;
    }

    protected override void OnParametersSet()
    {
        var source = DataSource as INotifyCollectionChanged;
        if (ReferenceEquals(source, watched)) return;
        if (watched != null) watched.CollectionChanged -= OnCollectionChanged;
        watched = source;
        if (watched != null) watched.CollectionChanged += OnCollectionChanged;
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!focusEditor || editorRef.Id == null) return;
        focusEditor = false;
        try
        {
            await editorRef.FocusAsync();
        }
        catch (JSException)
        {
            // The editor was gone again before it could take the focus.
        }
    }

    private void RenderAgain()
    {
        if (!disposed) StateHasChanged();
    }

    private void OnCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e) =>
        _ = InvokeAsync(RenderAgain);

    private async Task ReadAsync()
    {
        var request = new DataManagerRequest { RequiresCounts = true };
        foreach (var (key, value) in Query?.Params ?? new()) request.Params[key] = value;
        object? result;
        try
        {
            result = await dataManager!.GetAdaptor().ReadAsync(request);
        }
        catch (Exception)
        {
            // The grid reports a failed read instead of throwing: it shows no rows.
            result = null;
        }
        // A failed read raises no failure event in this stub. Syncfusion's grid reports such
        // failures through its OnActionFailure event.
        var rows = result is DataResult dataResult ? dataResult.Result : result as IEnumerable;
        loadedRows = rows?.OfType<TValue>().ToList() ?? new();
        await InvokeAsync(RenderAgain);
    }

    private List<TValue> CurrentRows() => dataManager != null ? loadedRows : DataSource?.ToList() ?? new();

    private static IEnumerable<GridColumn> Leaves(IEnumerable<GridColumn> columns) =>
        columns.Where(c => c.Visible).SelectMany(c => c.Columns.Count > 0 ? Leaves(c.Columns) : [c]);

    /// <summary>The field of the primary key column (usually hidden).</summary>
    private string? KeyField => All(columns).FirstOrDefault(c => c.IsPrimaryKey)?.Field;

    private static IEnumerable<GridColumn> All(IEnumerable<GridColumn> columns) =>
        columns.SelectMany(c => All(c.Columns).Prepend(c));

    private static int Depth(IEnumerable<GridColumn> columns) =>
        columns.Where(c => c.Visible).Select(c => c.Columns.Count > 0 ? 1 + Depth(c.Columns) : 1).DefaultIfEmpty(1).Max();

    /// <summary>The header rows: each cell with its column, colspan and rowspan (stacked headers).</summary>
    private List<List<(GridColumn Column, int ColSpan, int RowSpan)>> HeaderRows()
    {
        var depth = Depth(columns);
        var rows = Enumerable.Range(0, depth).Select(_ => new List<(GridColumn, int, int)>()).ToList();
        void Add(IEnumerable<GridColumn> level, int index)
        {
            foreach (var column in level.Where(c => c.Visible))
            {
                if (column.Columns.Count == 0)
                {
                    rows[index].Add((column, 1, depth - index));
                    continue;
                }
                var span = Leaves(column.Columns).Count();
                if (span == 0) continue;
                rows[index].Add((column, span, 1));
                Add(column.Columns, index + 1);
            }
        }
        Add(columns, 0);
        return rows;
    }

    /// <summary>Runs QueryCellInfo for the cell and returns the td's attributes.</summary>
    private Dictionary<string, object> CellAttributes(TValue row, int index, GridColumn column)
    {
        var cell = new GridCell();
        var allowEditing = column.AllowEditing;
        events?.QueryCellInfo?.Invoke(new QueryCellInfoEventArgs<TValue> { Column = column, Data = row, Cell = cell });
        cellEditable[(index, column)] = column.AllowEditing;
#pragma warning disable BL0005 // QueryCellInfo may set AllowEditing for one cell; the column keeps its own.
        column.AllowEditing = allowEditing;
#pragma warning restore BL0005

        var attributes = new Dictionary<string, object>
        {
            ["class"] = string.Join(" ", cell.Classes.Prepend("e-rowcell")),
            ["style"] = string.Join(" ", cell.Styles.Prepend(ColumnStyle(column, column.TextAlign))),
        };
        foreach (var (name, value) in cell.Attributes) attributes[name] = value;
        return attributes;
    }

    private static Dictionary<string, object> HeaderAttributes(GridColumn column, int colSpan, int rowSpan)
    {
        var attributes = new Dictionary<string, object>();
        foreach (var (name, value) in column.CustomAttributes ?? new()) attributes[name] = value;
        attributes["class"] = ("e-headercell " + attributes.GetValueOrDefault("class")).Trim();
        attributes["style"] = ColumnStyle(column, column.Columns.Count > 0 ? column.TextAlign : column.HeaderTextAlign);
        if (colSpan > 1) attributes["colspan"] = colSpan;
        if (rowSpan > 1) attributes["rowspan"] = rowSpan;
        return attributes;
    }

    private static string ColumnStyle(GridColumn column, TextAlign align)
    {
        static string Size(string value) => double.TryParse(value, CultureInfo.InvariantCulture, out _) ? value + "px" : value;
        var style = align == TextAlign.Center ? "text-align:center;" : "";
        if (!string.IsNullOrEmpty(column.Width) && column.Columns.Count == 0) style += $"width:{Size(column.Width)};";
        if (!string.IsNullOrEmpty(column.MaxWidth)) style += $"max-width:{Size(column.MaxWidth)};";
        return style;
    }

    /// <summary>The cell's text: the (looked up) value, formatted with the column's Format.</summary>
    private static string DisplayText(object? row, GridColumn column) =>
        column.Lookup(FieldPath.Get(row, column.Field)) switch
        {
            null => "",
            IFormattable value when !string.IsNullOrEmpty(column.Format) => value.ToString(column.Format, CultureInfo.CurrentCulture),
            var value => value.ToString() ?? "",
        };

    /// <summary>The text an editor starts with (invariant, dates as yyyy-MM-dd for the date input).</summary>
    private static string EditText(object? value) => value switch
    {
        null => "",
        DateTime date => date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
        _ => Convert.ToString(value, CultureInfo.InvariantCulture) ?? "",
    };

    private static object? Parse(string? text, Type type)
    {
        var target = Nullable.GetUnderlyingType(type) ?? type;
        if (target == typeof(string)) return text;
        if (string.IsNullOrEmpty(text)) return type == target ? Activator.CreateInstance(type) : null;
        if (target.IsEnum) return Enum.Parse(target, text);
        if (target == typeof(DateTime)) return DateTime.Parse(text, CultureInfo.InvariantCulture);
        return Convert.ChangeType(text, target, CultureInfo.InvariantCulture);
    }

    private static bool IsNumber(Type type) => Type.GetTypeCode(type) is >= TypeCode.SByte and <= TypeCode.Decimal;

    /// <summary>Batch mode: whether this cell opens an editor (the column's or QueryCellInfo's AllowEditing).</summary>
    private bool CanEditCell(int index, GridColumn column) =>
        Mode == EditMode.Batch && settings?.AllowEditing == true && column.Field != null && !column.IsPrimaryKey
        && column.Commands.Count == 0 && (column.Template == null || column.EditTemplate != null)
        && cellEditable.GetValueOrDefault((index, column), column.AllowEditing);

    /// <summary>Normal and dialog mode: the columns that get an editor.</summary>
    private IEnumerable<GridColumn> EditColumns() =>
        Leaves(columns).Where(c => c.Field != null && c.AllowEditing && c.Commands.Count == 0 && (isNew || !c.IsPrimaryKey)
            && (c.Template == null || c.EditTemplate != null));

    private void StartEdit(TValue item, string? field, bool added)
    {
        editing = true;
        isNew = added;
        editItem = item;
        editField = field;
        editValues.Clear();
        errors.Clear();
        var editColumns = field != null ? Leaves(columns).Where(c => c.Field == field) : EditColumns();
        foreach (var column in editColumns.Where(c => c.EditTemplate == null))
            editValues[column.Field!] = EditText(FieldPath.Get(item, column.Field));
        startValues.Clear();
        foreach (var (name, text) in editValues) startValues[name] = text;
        editorRef = default;
        focusEditor = true;
        StateHasChanged();
    }

    private void CancelEdit()
    {
        editing = false;
        editItem = default;
        editField = null;
        errors.Clear();
        StateHasChanged();
    }

    /// <summary>
    /// Checks the rules and writes the edited texts into the item; false (and messages) when a
    /// value is missing or wrong. Template editors wrote their value themselves.
    /// </summary>
    private bool WriteValues(TValue item, IEnumerable<GridColumn> editColumns, out bool changed)
    {
        changed = false;
        errors.Clear();
        var updates = new List<(string Field, object? Value)>();
        foreach (var column in editColumns)
        {
            var field = column.Field!;
            var required = column.ValidationRules?.Required == true;
            if (!editValues.TryGetValue(field, out var text))
            {
                changed |= column.EditTemplate != null;
                if (required && string.IsNullOrWhiteSpace(Convert.ToString(FieldPath.Get(item, field))))
                    errors[field] = "This field is required.";
                continue;
            }
            if (required && string.IsNullOrWhiteSpace(text))
            {
                errors[field] = "This field is required.";
                continue;
            }
            if (startValues.TryGetValue(field, out var start) && start == text) continue;
            try
            {
                updates.Add((field, Parse(text, FieldPath.TypeOf(item!.GetType(), field))));
            }
            catch (Exception e) when (e is FormatException or OverflowException or ArgumentException)
            {
                errors[field] = "Please enter a valid value.";
            }
        }
        if (errors.Count > 0) return false;
        foreach (var (field, value) in updates) FieldPath.Set(item!, field, value);
        changed |= updates.Count > 0;
        return true;
    }

    /// <summary>Batch mode: writes the open cell into its row, records the row and raises CellSaved.</summary>
    private async Task<bool> SaveCellAsync()
    {
        if (!editing || editItem is null || editField is null) return true;
        var item = editItem;
        var column = Leaves(columns).First(c => c.Field == editField);
        if (!WriteValues(item, [column], out var changed))
        {
            StateHasChanged();
            return false;
        }
        if (changed && !changedRecords.Contains(item)) changedRecords.Add(item);
        CancelEdit();
        if (events != null)
        {
            await events.CellSaved.InvokeAsync(new CellSavedArgs<TValue>
            {
                ColumnName = column.Field!,
                Data = item,
                Value = FieldPath.Get(item, column.Field),
            });
        }
        return true;
    }

    /// <summary>Normal and dialog mode: writes the edited row, then inserts or updates it.</summary>
    private async Task SaveRowAsync()
    {
        if (!editing || editItem is null) return;
        var item = editItem;
        if (!WriteValues(item, EditColumns(), out _))
        {
            StateHasChanged();
            return;
        }
        if (dataManager != null)
        {
            var key = KeyField;
            try
            {
                if (isNew) await dataManager.GetAdaptor().InsertAsync(dataManager, item, null);
                else await dataManager.GetAdaptor().UpdateAsync(dataManager, item, key, null);
            }
            catch (Exception)
            {
                // A failed save is reported, not thrown: the row stays in edit to be mended or cancelled.
                return;
            }
        }
        else if (isNew && DataSource is IList<TValue> { IsReadOnly: false } list)
        {
            list.Insert(0, item);
        }
        CancelEdit();
        if (dataManager != null) await ReadAsync();
    }

    private async Task AddAsync()
    {
        if (settings?.AllowAdding != true || editing) return;
        var item = (TValue)Activator.CreateInstance(typeof(TValue))!;
        if (events != null) await events.RowCreating.InvokeAsync(new RowCreatingEventArgs<TValue> { Data = item });
        StartEdit(item, null, true);
    }

    /// <summary>
    /// Asks first when ShowDeleteConfirmDialog. Batch mode raises OnBatchDelete; otherwise RowDeleting
    /// may cancel, and a data manager's adaptor removes the row by its primary key.
    /// </summary>
    private async Task DeleteAsync(TValue row)
    {
        if (settings?.AllowDeleting != true) return;
        // The question is asked with the browser's own confirm box through JS interop.
        // Syncfusion's grid shows its own confirmation dialog instead.
        if (settings.ShowDeleteConfirmDialog
            && !await JS.InvokeAsync<bool>("confirm", "Are you sure you want to delete this record?")) return;
        if (editing && Equals(editItem, row)) CancelEdit();
        if (Mode == EditMode.Batch)
        {
            if (events != null) await events.OnBatchDelete.InvokeAsync(new BeforeBatchDeleteArgs<TValue> { RowData = row });
            changedRecords.Remove(row);
            // Here the row leaves the source at once, and it never shows up in the batch changes.
            // In Syncfusion's grid, a batch-mode delete stays pending until the batch is saved,
            // and the saved batch changes list it among the deleted records.
            RemoveFromSource(row);
        }
        else
        {
            var args = new RowDeletingEventArgs<TValue> { Datas = [row] };
            if (events != null) await events.RowDeleting.InvokeAsync(args);
            if (args.Cancel) return;
            if (dataManager != null)
            {
                var key = KeyField;
                var value = key != null ? FieldPath.Get(row, key) : row;
                await dataManager.GetAdaptor().RemoveAsync(dataManager, value, key, null);
                await ReadAsync();
            }
            else
            {
                RemoveFromSource(row);
            }
        }
        if (Equals(selected, row)) selected = default;
        StateHasChanged();
    }

    private void RemoveFromSource(TValue row)
    {
        if (DataSource is IList<TValue> { IsReadOnly: false } list) list.Remove(row);
    }

    private async Task ToolbarClickAsync(string name)
    {
        switch (name)
        {
            case "Add":
                await AddAsync();
                break;
            case "Edit" when selected is not null && settings?.AllowEditing == true && !editing:
                StartEdit(selected, null, false);
                break;
            case "Delete" when selected is not null && !editing:
                await DeleteAsync(selected);
                break;
            case "Update":
                await EndEditAsync();
                break;
            case "Cancel":
                CancelEdit();
                break;
        }
    }

    /// <summary>
    /// Update and Cancel stay disabled in batch mode here. In Syncfusion's grid, these toolbar
    /// buttons save or discard the pending batch changes.
    /// </summary>
    private bool ToolbarEnabled(string name) => name switch
    {
        "Add" => settings?.AllowAdding == true && !editing,
        "Edit" => settings?.AllowEditing == true && selected is not null && !editing,
        "Delete" => settings?.AllowDeleting == true && selected is not null && !editing,
        "Update" or "Cancel" => editing && Mode != EditMode.Batch,
        _ => false,
    };

    private async Task CellClickAsync(TValue row, GridColumn column)
    {
        if (AllowSelection) selected = row;
        if (events != null) await events.OnRecordClick.InvokeAsync(new RecordClickEventArgs<TValue> { Column = column, RowData = row });
    }

    private async Task CellDoubleClickAsync(TValue row, int index, GridColumn column)
    {
        if (!CanEditCell(index, column) || (editing && Equals(editItem, row) && editField == column.Field)) return;
        if (editing && !await SaveCellAsync()) return;
        StartEdit(row, column.Field, false);
    }

    /// <summary>Batch mode: leaving the open cell saves it (a late event of an older editor is ignored).</summary>
    private async Task CellFocusOutAsync(TValue row, GridColumn column)
    {
        if (editing && Equals(editItem, row) && editField == column.Field) await SaveCellAsync();
    }

    private async Task EditorKeyDownAsync(KeyboardEventArgs e)
    {
        if (Mode != EditMode.Batch) return;
        if (e.Key == "Enter") await SaveCellAsync();
        else if (e.Key == "Escape") CancelEdit();
    }

    private async Task CommandClickAsync(TValue row, GridCommandColumn command)
    {
        if (events != null) await events.CommandClicked.InvokeAsync(new CommandClickEventArgs<TValue> { CommandColumn = command, RowData = row });
        if (command.Type == CommandButtonType.Delete) await DeleteAsync(row);
    }

    private static string CommandLabel(GridCommandColumn command) =>
        command.Type == CommandButtonType.Delete || command.ButtonOption?.IconCss?.Contains("e-delete") == true ? "Delete"
        : command.ButtonOption?.IconCss?.Contains("e-edit") == true ? "Edit" : command.Uid ?? "";

    /// <summary>The options of a foreign column's or an enum's drop-down editor (value, text).</summary>
    private static List<(string Value, string Text)>? EditOptions(GridColumn column, Type type)
    {
        if (column.ForeignKeyValue != null)
        {
            return (column.ForeignItems ?? []).Select(item => (
                EditText(FieldPath.Get(item, column.ForeignKeyField ?? column.Field)),
                Convert.ToString(FieldPath.Get(item, column.ForeignKeyValue)) ?? "")).ToList();
        }
        var target = Nullable.GetUnderlyingType(type) ?? type;
        return target.IsEnum ? Enum.GetNames(target).Select(name => (name, name)).ToList() : null;
    }
}
