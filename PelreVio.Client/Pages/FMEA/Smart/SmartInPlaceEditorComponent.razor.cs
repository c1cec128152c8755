/*
 * Code-behind for an in-place text editor: OnValueChanged passes the bound Value to the parent
 * through ValueChanged, and SetFocus moves focus into the Syncfusion text area.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Inputs;

namespace PelreVio.Client.Pages.FMEA.Smart;

public partial class SmartInPlaceEditorComponent
{
    [Parameter] public string Value { get; set; }
    [Parameter] public EventCallback<string> ValueChanged { get; set; }
    [Parameter] public string CssClass { get; set; }
    [Parameter] public bool HasWritePermissions { get; set; }
    private SfTextArea TextArea { get; set; }

    private async Task OnValueChanged()
    {
        await ValueChanged.InvokeAsync(Value);
    }

    private void SetFocus()
    {
        TextArea.FocusAsync();
    }
}
