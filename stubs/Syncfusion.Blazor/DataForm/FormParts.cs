// Stand-in for Syncfusion.Blazor's SfDataForm parts: FormValidator, FormItems, Template, FormButtons and the form's enums and event args.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Syncfusion.Blazor.DataForm;

/// <summary>Holds the validator components (DataAnnotationsValidator, ValidationSummary) inside the form.</summary>
public class FormValidator : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

/// <summary>Lays its FormItems out in a Bootstrap row.</summary>
public class FormItems : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "row");
        builder.AddContent(2, ChildContent);
        builder.CloseElement();
    }
}

/// <summary>A FormItem's own content, in place of the editor the form would pick.</summary>
public class Template : ComponentBase
{
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder) => builder.AddContent(0, ChildContent);
}

/// <summary>The form's buttons, in place of its default submit button.</summary>
public class FormButtons : ComponentBase
{
    [CascadingParameter] private SfDataForm? Form { get; set; }
    [Parameter] public RenderFragment? ChildContent { get; set; }

    protected override void OnInitialized() => Form?.UseButtonsChild();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", Form?.ButtonsClass);
        builder.AddContent(2, ChildContent);
        builder.CloseElement();
    }
}

public enum FormEditorType { TextArea }

public enum FormButtonsAlignment { Right, Center, Stretch }

public class FormUpdateEventArgs
{
}
