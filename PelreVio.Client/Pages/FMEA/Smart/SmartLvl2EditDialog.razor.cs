/*
 * On a valid form submit, closes the dialog and then saves the edited level-2 failure mode through
 * SmartApiHelper.
 */
using Microsoft.AspNetCore.Components;
using PelreVio.Client.Helpers;
using PelreVio.DTO.Fmea;
using Syncfusion.Blazor.Buttons;

namespace PelreVio.Client.Pages.FMEA.Smart;

public partial class SmartLvl2EditDialog
{
    [Parameter] public Lvl2FailureModeDto? Lvl2Model { get; set; }

    [Parameter] public List<Lvl2FailureModeDto>? Lvl2FailureModeList { get; set; }

    [Parameter] public ParameterCollectionDto? Parameter { get; set; }


    [Parameter] public bool IsVisible { get; set; }

    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }

    [Inject] private SmartApiHelper SmartApiHelper { get; set; }

    private async Task HandleValidSubmit()
    {
        IsVisible = false;

        // The parent learns the dialog is hidden before the save starts, so it closes without
        // waiting for the API call.
        await IsVisibleChanged.InvokeAsync(IsVisible);

        await SmartApiHelper.Lvl2CreateOrUpdateHandler(Lvl2FailureModeList, Lvl2Model);
    }
}
