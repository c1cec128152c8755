// Stand-in for Syncfusion.Blazor's context menu parts: MenuItems, MenuItem, MenuEvents and their event args.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.Navigations;

public class MenuItems : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

/// <summary>One entry of the menu (or a divider); choosing it raises the menu's ItemSelected with this item.</summary>
public class MenuItem : ComponentBase
{
    [CascadingParameter] private IContextMenu? Menu { get; set; }
    [Parameter] public string? Id { get; set; }
    [Parameter] public string? Text { get; set; }
    [Parameter] public string? IconCss { get; set; }
    [Parameter] public bool Separator { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "li");
        if (Separator)
        {
            builder.AddMarkupContent(1, "<hr class=\"dropdown-divider\">");
        }
        else
        {
            builder.OpenElement(2, "button");
            builder.AddAttribute(3, "type", "button");
            builder.AddAttribute(4, "class", "dropdown-item");
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create(this, () => Menu?.SelectAsync(this) ?? Task.CompletedTask));
            builder.OpenElement(6, "span");
            builder.AddAttribute(7, "class", "sf-cmenu-icon " + IconCss);
            builder.CloseElement();
            builder.AddContent(8, Text);
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}

/// <summary>The menu's events; it registers itself with its menu.</summary>
public class MenuEvents<TValue> : ComponentBase
{
    [CascadingParameter] private SfContextMenu<TValue>? Menu { get; set; }
    [Parameter] public EventCallback<MenuEventArgs<TValue>> ItemSelected { get; set; }
    [Parameter] public EventCallback<BeforeOpenCloseMenuEventArgs<TValue>> OnOpen { get; set; }

    protected override void OnParametersSet()
    {
        if (Menu is not null) Menu.Events = this;
    }
}

public class MenuEventArgs<TValue>
{
    public TValue Item { get; set; } = default!;
}

public class BeforeOpenCloseMenuEventArgs<TValue>
{
    /// <summary>The id of the right-clicked element that matched the menu's Filter.</summary>
    public string TargetId { get; set; } = "";
}

/// <summary>What a MenuItem tells its (generic) SfContextMenu.</summary>
internal interface IContextMenu
{
    Task SelectAsync(MenuItem item);
}
