// Stand-in for Syncfusion.Blazor's DropDownListFieldSettings: names the item properties an SfDropDownList shows and sets.
using Microsoft.AspNetCore.Components;

namespace Syncfusion.Blazor.DropDowns;

public class DropDownListFieldSettings : ComponentBase
{
    [CascadingParameter] private IDropDownList? DropDownList { get; set; }
    [Parameter] public string? Text { get; set; }
    [Parameter] public string? Value { get; set; }

    protected override void OnParametersSet() => DropDownList?.SetFields(Text, Value);
}

/// <summary>What DropDownListFieldSettings tells its (generic) SfDropDownList.</summary>
internal interface IDropDownList
{
    void SetFields(string? text, string? value);
}
