// Stand-in for Syncfusion.Blazor's SpeedDialItems and SpeedDialItemEventArgs.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Buttons;

public class SpeedDialItems : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

public class SpeedDialItemEventArgs
{
    public SpeedDialItem Item { get; set; } = default!;
}
