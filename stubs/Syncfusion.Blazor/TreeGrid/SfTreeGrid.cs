// Stand-in for the tree grid of the Syncfusion.Blazor component library: a Bootstrap table of the
// flat DataSource arranged as a tree by IdMapping/ParentIdMapping, every node expanded.
namespace Syncfusion.Blazor.TreeGrid;

using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

public class SfTreeGrid<TValue> : ComponentBase, ITreeGridParent
{
    private readonly List<TreeGridColumn> columns = new();

    [Parameter] public IEnumerable<TValue>? DataSource { get; set; }

    /// <summary>Property holding a row's id.</summary>
    [Parameter] public string? IdMapping { get; set; }

    /// <summary>Property holding the parent's id; a row whose parent is not in the list is a root.</summary>
    [Parameter] public string? ParentIdMapping { get; set; }

    /// <summary>Accepted; all rows are shown.</summary>
    [Parameter] public bool AllowPaging { get; set; }

    [Parameter] public RenderFragment? ChildContent { get; set; }

    void ITreeGridParent.AddColumn(TreeGridColumn column)
    {
        columns.Add(column);
        StateHasChanged();
    }

    void ITreeGridParent.RemoveColumn(TreeGridColumn column)
    {
        columns.Remove(column);
        StateHasChanged();
    }

    /// <summary>The rows in tree order, each with its depth.</summary>
    private List<(TValue Item, int Level)> TreeRows()
    {
        var items = DataSource?.ToList() ?? new();
        string? Id(TValue item) => Value(item, IdMapping);
        string? ParentId(TValue item) => Value(item, ParentIdMapping);
        var ids = items.Select(Id).ToHashSet();
        var children = items.ToLookup(item => ids.Contains(ParentId(item)) ? ParentId(item) : null);
        var rows = new List<(TValue, int)>();
        var visited = new HashSet<string?>();
        void Add(string? parent, int level)
        {
            foreach (var item in children[parent])
            {
                if (!visited.Add(Id(item))) continue;
                rows.Add((item, level));
                Add(Id(item), level + 1);
            }
        }
        Add(null, 0);
        return rows;
    }

    private static string? Value(object? item, string? property) =>
        property == null || item == null ? null
            : Convert.ToString(item.GetType().GetProperty(property)?.GetValue(item), CultureInfo.InvariantCulture);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "e-treegrid");
        builder.OpenComponent<CascadingValue<ITreeGridParent>>(2);
        builder.AddComponentParameter(3, "Value", this);
        builder.AddComponentParameter(4, "IsFixed", true);
        builder.AddComponentParameter(5, "ChildContent", ChildContent);
        builder.CloseComponent();

        builder.OpenElement(6, "table");
        builder.AddAttribute(7, "class", "table table-bordered table-sm table-hover");
        builder.OpenElement(8, "thead");
        builder.OpenElement(9, "tr");
        foreach (var column in columns)
        {
            builder.OpenElement(10, "th");
            // Width always gets px appended, so "25%" renders as width:25%px, whereas Syncfusion's
            // column Width also accepts percentages.
            if (column.Width != null) builder.AddAttribute(11, "style", $"width:{column.Width}px;");
            builder.AddContent(12, column.HeaderText);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(13, "tbody");
        foreach (var (item, level) in TreeRows())
        {
            builder.OpenElement(14, "tr");
            for (var i = 0; i < columns.Count; i++)
            {
                var column = columns[i];
                builder.OpenElement(15, "td");
                // Depth shows only as padding on the first cell, 0.25 + 1.5 × level rem (level 2
                // gives 3.25rem), with no expand or collapse icon like the one Syncfusion's tree
                // column has.
                if (i == 0 && level > 0) builder.AddAttribute(16, "style", $"padding-left:{0.25 + 1.5 * level}rem;");
                if (column.Template != null) builder.AddContent(17, column.Template(item!));
                else builder.AddContent(18, Value(item, column.Field));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }
}
