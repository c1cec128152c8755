// Stand-in for Syncfusion.Blazor's SfToolbar and its parts: a row of buttons or templates; a click raises ToolbarEvents.Clicked.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Navigations;

public enum SidebarType { Auto }

public class SfToolbar : ComponentBase
{
    [Parameter] public string? CssClass { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    internal ToolbarEvents? Events { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sf-toolbar d-flex align-items-center gap-2 border-bottom p-1 " + CssClass);
        builder.OpenComponent<CascadingValue<SfToolbar>>(2);
        builder.AddComponentParameter(3, "Value", this);
        builder.AddComponentParameter(4, "IsFixed", true);
        builder.AddComponentParameter(5, "ChildContent", ChildContent);
        builder.CloseComponent();
        builder.CloseElement();
    }
}

public class ToolbarEvents : ComponentBase
{
    [CascadingParameter] private SfToolbar? Toolbar { get; set; }
    [Parameter] public EventCallback<ClickEventArgs> Clicked { get; set; }

    protected override void OnParametersSet()
    {
        if (Toolbar is not null) Toolbar.Events = this;
    }
}

public class ToolbarItems : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

public class ToolbarItem : ComponentBase
{
    [CascadingParameter] private SfToolbar? Toolbar { get; set; }
    [Parameter] public string? PrefixIcon { get; set; }
    [Parameter] public string? TooltipText { get; set; }
    [Parameter] public RenderFragment? Template { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "sf-toolbar-item");
        builder.AddAttribute(2, "onclick", EventCallback.Factory.Create(this, ClickAsync));
        if (Template is not null)
        {
            builder.AddContent(3, Template);
        }
        else
        {
            builder.OpenElement(4, "button");
            builder.AddAttribute(5, "type", "button");
            builder.AddAttribute(6, "class", "btn btn-sm btn-light");
            builder.AddAttribute(7, "title", TooltipText);
            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", PrefixIcon);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private Task ClickAsync() => Toolbar?.Events?.Clicked.InvokeAsync(new ClickEventArgs { Item = this }) ?? Task.CompletedTask;
}

public class ClickEventArgs
{
    public ToolbarItem Item { get; set; } = default!;
}
