// Stand-in for the tree grid's child components of the Syncfusion.Blazor component library: they
// render nothing but register their columns with SfTreeGrid.
namespace Syncfusion.Blazor.TreeGrid;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

/// <summary>Cascaded by SfTreeGrid to its columns.</summary>
internal interface ITreeGridParent
{
    void AddColumn(TreeGridColumn column);

    void RemoveColumn(TreeGridColumn column);
}

public enum EditMode
{
    Cell,
}

/// <summary>Accepted for the markup that gives it; the stand-in tree grid does not edit.</summary>
public class TreeGridEditSettings : ComponentBase
{
    [Parameter] public bool AllowAdding { get; set; }

    [Parameter] public bool AllowEditing { get; set; }

    [Parameter] public bool AllowDeleting { get; set; }

    [Parameter] public EditMode Mode { get; set; }
}

public class TreeGridColumns : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

public class TreeGridColumn : ComponentBase, IDisposable
{
    [CascadingParameter] internal ITreeGridParent? Grid { get; set; }

    [Parameter] public string? Field { get; set; }

    [Parameter] public string? HeaderText { get; set; }

    [Parameter] public string? Width { get; set; }

    [Parameter] public bool AllowEditing { get; set; } = true;

    /// <summary>The cell's content, with the row as context.</summary>
    [Parameter] public RenderFragment<object>? Template { get; set; }

    protected override void OnInitialized() => Grid?.AddColumn(this);

    public void Dispose() => Grid?.RemoveColumn(this);
}
