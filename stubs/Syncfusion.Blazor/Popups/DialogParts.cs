// Stand-in for Syncfusion.Blazor's dialog parts: DialogButtons, DialogButton and DialogAnimationSettings.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Syncfusion.Blazor.Popups;

/// <summary>The dialog's footer of buttons.</summary>
public class DialogButtons : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (ChildContent is null) return;
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "modal-footer py-2");
        builder.AddContent(2, ChildContent);
        builder.CloseElement();
    }
}

public class DialogButton : ComponentBase
{
    [Parameter] public string? Content { get; set; }
    [Parameter] public bool IsPrimary { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnClick { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "class", IsPrimary ? "btn btn-primary" : "btn btn-secondary");
        builder.AddAttribute(3, "onclick", OnClick);
        builder.AddContent(4, Content);
        builder.CloseElement();
    }
}

/// <summary>Accepted and ignored: the dialog opens without animation.</summary>
public class DialogAnimationSettings : ComponentBase
{
    [Parameter] public DialogEffect Effect { get; set; }
}

/// <summary>
/// Only Zoom exists here, whereas Syncfusion's DialogEffect has further values such as Fade and
/// None.
/// </summary>
public enum DialogEffect { Zoom }
