// Stand-in for the column components of the Syncfusion.Blazor grid: they render nothing but
// register with the grid (or, for stacked headers, with their parent column).
namespace Syncfusion.Blazor.Grids;

using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

/// <summary>Container of GridColumn children (of the grid, or of a column for a stacked header).</summary>
public class GridColumns : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

public class GridColumn : ComponentBase, IDisposable
{
    private object? signature;

    [CascadingParameter] internal IGridParent? Grid { get; set; }

    [CascadingParameter] internal GridColumn? ParentColumn { get; set; }

    /// <summary>Property of the row, dotted for nested objects ("Parameter.Value").</summary>
    [Parameter] public string? Field { get; set; }

    [Parameter] public string? HeaderText { get; set; }

    [Parameter] public bool Visible { get; set; } = true;

    [Parameter] public bool IsPrimaryKey { get; set; }

    [Parameter] public string? Width { get; set; }

    [Parameter] public string? MaxWidth { get; set; }

    [Parameter] public bool AllowEditing { get; set; } = true;

    [Parameter] public string? Uid { get; set; }

    /// <summary>A .NET format string for the value, such as N0, N2 or d.</summary>
    [Parameter] public string? Format { get; set; }

    /// <summary>False renders the value as markup.</summary>
    [Parameter] public bool DisableHtmlEncode { get; set; } = true;

    [Parameter] public ColumnType Type { get; set; }

    [Parameter] public EditType EditType { get; set; }

    [Parameter] public IEditorSettings? EditorSettings { get; set; }

    [Parameter] public ValidationRules? ValidationRules { get; set; }

    [Parameter] public TextAlign TextAlign { get; set; }

    [Parameter] public TextAlign HeaderTextAlign { get; set; }

    /// <summary>Attributes of the header cell (a "class" is added to the header cell's classes).</summary>
    [Parameter] public Dictionary<string, object>? CustomAttributes { get; set; }

    /// <summary>The cell's content, with the row as context.</summary>
    [Parameter] public RenderFragment<object>? Template { get; set; }

    /// <summary>The cell's editor, with the edited row as context.</summary>
    [Parameter] public RenderFragment<object>? EditTemplate { get; set; }

    /// <summary>Nested GridColumns (stacked header) or GridCommandColumns.</summary>
    [Parameter] public RenderFragment? ChildContent { get; set; }

    /// <summary>Property of the foreign item shown instead of the row's value (GridForeignColumn).</summary>
    [Parameter] public string? ForeignKeyValue { get; set; }

    /// <summary>Property of the foreign item that matches the row's value; default: Field.</summary>
    [Parameter] public string? ForeignKeyField { get; set; }

    internal List<GridColumn> Columns { get; } = new();

    internal List<GridCommandColumn> Commands { get; } = new();

    /// <summary>The list of a foreign column, else null.</summary>
    internal virtual System.Collections.IEnumerable? ForeignSource => null;

    internal IEnumerable<object>? ForeignItems => ForeignSource?.Cast<object>();

    /// <summary>What the cell shows for the row's value: the value, or a foreign column's ForeignKeyValue.</summary>
    internal object? Lookup(object? value)
    {
        if (ForeignKeyValue == null) return value;
        var items = ForeignItems ?? [];
        var key = Convert.ToString(value, CultureInfo.InvariantCulture);
        var match = items.FirstOrDefault(item =>
            Convert.ToString(FieldPath.Get(item, ForeignKeyField ?? Field), CultureInfo.InvariantCulture) == key);
        return FieldPath.Get(match, ForeignKeyValue);
    }

    protected override void OnInitialized()
    {
        if (ParentColumn != null) ParentColumn.Columns.Add(this);
        else Grid?.AddColumn(this);
    }

    protected override void OnParametersSet()
    {
        var current = (Field, HeaderText, Visible, Width, IsPrimaryKey, Format, DisableHtmlEncode,
            (Uid, TextAlign, HeaderTextAlign, ForeignKeyValue, ForeignSource));
        if (!current.Equals(signature))
        {
            signature = current;
            Grid?.ChildChanged();
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (ChildContent == null) return;
        builder.OpenComponent<CascadingValue<GridColumn>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", ChildContent);
        builder.CloseComponent();
    }

    public void Dispose()
    {
        if (ParentColumn != null) ParentColumn.Columns.Remove(this);
        else Grid?.RemoveColumn(this);
        Grid?.ChildChanged();
    }
}

/// <summary>A column showing, for the row's value, a property of the matching item of another list.</summary>
public class GridForeignColumn<TValue> : GridColumn
{
    [Parameter] public IEnumerable<TValue>? DataSource { get; set; }

    [Parameter] public IEnumerable<TValue>? ForeignDataSource { get; set; }

    internal override System.Collections.IEnumerable? ForeignSource => DataSource ?? ForeignDataSource;
}

/// <summary>Container of a column's command buttons.</summary>
public class GridCommandColumns : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

public enum CommandButtonType
{
    /// <summary>Only raises CommandClicked.</summary>
    None,

    /// <summary>Raises CommandClicked, then deletes the row.</summary>
    Delete,
}

public class CommandButtonOptions
{
    public string? IconCss { get; set; }

    public string? CssClass { get; set; }
}

/// <summary>A button in each cell of its column.</summary>
public class GridCommandColumn : ComponentBase, IDisposable
{
    [CascadingParameter] internal IGridParent? Grid { get; set; }

    [CascadingParameter] internal GridColumn? ParentColumn { get; set; }

    [Parameter] public CommandButtonType Type { get; set; }

    [Parameter] public CommandButtonOptions? ButtonOption { get; set; }

    [Parameter] public string? Uid { get; set; }

    protected override void OnInitialized()
    {
        ParentColumn?.Commands.Add(this);
        Grid?.ChildChanged();
    }

    public void Dispose()
    {
        ParentColumn?.Commands.Remove(this);
        Grid?.ChildChanged();
    }
}
