/*
 * Code-behind for a modal that lists actions for one FMEA. Setting Fmea keeps FmeaListForAction as
 * a one-item list holding that FMEA. When IsVisible changes from false to true between parameter
 * sets, OnParametersSetAsync works out the highest lvl1 severity for each lvl3 failure cause from
 * the two network lists and the lvl1 effects list, and caches the result. OnBtnClick closes the
 * modal and reports the new state through IsVisibleChanged so a two-way binding in the parent
 * stays in step.
 */
using System.Collections.ObjectModel;
using Microsoft.AspNetCore.Components;
using PelreVio.Client.Pages.FMEA.Actions;
using PelreVio.DTO.Fmea;

namespace PelreVio.Client.Pages.FMEA.Smart;

public partial class SmartActionModal
{
    [Parameter] public int? ActionModalLvl3Id { get; set; }
    [Parameter] public int? ActionModalFmeaId { get; set; }
    private FmeaDto _fmea;

    [Parameter]
    public FmeaDto Fmea
    {
        get => _fmea;
        set
        {
            _fmea = value;
            // A null value leaves the list as it was; a value the list already contains changes
            // nothing, and any other value replaces the whole content, so the list never holds
            // more than one FMEA.
            if (_fmea != null && !FmeaListForAction.Contains(_fmea))
            {
                FmeaListForAction.Clear();
                FmeaListForAction.Add(_fmea);
            }
        }
    }

    [Parameter] public List<Lvl1FailureEffectDto> Lvl1FailureEffectsList { get; set; }

    [Parameter] public List<Lvl3FailureCauseDto> Lvl3FailureCauseList { get; set; }

    [Parameter] public List<NetworkLvl1Lvl2Dto> Lvl1lvl2Network { get; set; } = null;

    [Parameter] public List<NetworkLvl2Lvl3Dto> Lvl2lvl3Network { get; set; } = null;

    [Parameter] public List<ProcessFlowItemDto> ProcessFlowList { get; set; }

    [Parameter] public ObservableCollection<ActionDto> ActionList { get; set; }

    [Parameter] public bool IsVisible { get; set; }

    [Parameter] public EventCallback<bool> IsVisibleChanged { get; set; }
    [Parameter] public EventCallback Lvl3StateChange { get; set; }
    public List<FmeaDto> FmeaListForAction { get; set; } = [];
    private bool previousIsVisible = false;
    private ActionTable actionTable;
    private List<Lvl3FailureCauseSeverityDto> lvl3FailureCauseHighestLvl1Severity { get; set; } = null;

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    public void StateChanged()
    {
        StateHasChanged();
    }

    public async Task Refresh()
    {
    }

    protected override async Task OnParametersSetAsync()
    {
        // Only a change counts: if the parent re-renders while IsVisible stays true, nothing is
        // recalculated, but a false-to-true change triggers the calculation.
        if (IsVisible != previousIsVisible)
        {
            previousIsVisible = IsVisible;
            if (IsVisible)
            {
                CalculateHighestSeverity();
            }
        }

        await base.OnParametersSetAsync();
    }
    private void CalculateHighestSeverity()
    {
        // Once built, the list is kept, so later changes to the input lists do not update it; if
        // any input is still null, the list stays null and the next opening tries again.
        if (lvl3FailureCauseHighestLvl1Severity != null) return;

        if (Lvl3FailureCauseList is null) return;
        if (Lvl1lvl2Network is null) return;
        if (Lvl2lvl3Network is null) return;
        if (Lvl1FailureEffectsList is null) return;

        lvl3FailureCauseHighestLvl1Severity = new List<Lvl3FailureCauseSeverityDto>();
        foreach (var lvl3Cause in Lvl3FailureCauseList)
        {
            int? severity =
                lvl3Cause.SeverityMax(
                    Lvl2lvl3Network,
                    Lvl1lvl2Network,
                    Lvl1FailureEffectsList);
            // Causes with no reachable severity are skipped, so the result can have fewer entries
            // than Lvl3FailureCauseList.
            if (severity == null) continue;
            lvl3FailureCauseHighestLvl1Severity.Add(new Lvl3FailureCauseSeverityDto
            {
                Lvl3FailureCauseId = lvl3Cause.Lvl3FailureCauseId,
                HighestSeverity = severity.Value
            });
        }
    }

    //  Main event for modal      
    private async Task OnBtnClick()
    {
        // The local flag is set before notifying the parent, so the next parameter set sees false
        // and a later opening is detected as a change.
        IsVisible = false;
        await IsVisibleChanged.InvokeAsync(IsVisible);
    }

    // Dialog Open
    private void ShowDialog()
    {
        // This sets only the local flag and does not invoke IsVisibleChanged.
        IsVisible = true;
    }
}
