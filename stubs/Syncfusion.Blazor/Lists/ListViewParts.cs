// Stand-in for Syncfusion.Blazor's SfListView parts: field settings, events and ClickEventArgs.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.Lists;

/// <summary>Names the item properties the list shows.</summary>
public class ListViewFieldSettings<TValue> : ComponentBase
{
    [CascadingParameter] private SfListView<TValue>? ListView { get; set; }
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Text { get; set; }
    [Parameter] public string? IconCss { get; set; }

    protected override void OnInitialized() => ListView?.SetFields(this);
}

public class ListViewEvents<TValue> : ComponentBase
{
    [CascadingParameter] private SfListView<TValue>? ListView { get; set; }
    [Parameter] public EventCallback<ClickEventArgs<TValue>> Clicked { get; set; }

    protected override void OnParametersSet()
    {
        if (ListView is not null) ListView.Events = this;
    }
}

public class ClickEventArgs<TValue>
{
    public TValue ItemData { get; set; } = default!;
}
