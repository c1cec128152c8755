// Stand-in for Syncfusion.Blazor's SfMediaQuery: renders nothing and never reports a breakpoint.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor;

public class SfMediaQuery : ComponentBase
{
    [Parameter] public EventCallback<string> ActiveBreakpointChanged { get; set; }
}
