/*
 * Creates a linked pair of FMEA actions, one preventive and one detection, for a level-3 failure
 * cause through the API. The preventive action is posted first, because the detection action
 * stores the preventive action's Id as its ConnectedActionId. The preventive action is then
 * updated to point back to the detection action. PostAction and UpdateAction catch every
 * exception, break into an attached debugger, and report failure as null or false.
 */
using System.Diagnostics;
using PelreVio.DTO.Fmea;

namespace PelreVio.Client.Pages.FMEA;

public class ActionApiHelper(ISmartAPI smartAPI)
{
    public ISmartAPI SmartApi { get; } = smartAPI;

    /// <summary>
    /// Returns the preventive and then the detection action on success, or an empty list if either
    /// post fails.
    /// </summary>
    public async Task<List<ActionDto>> AddNewPreventivAndDetectionAction(Lvl3FailureCauseDto lvl3)
    {
        ActionDto preventiveAction = new() { Type = ActionType.Preventive, FmeaId = lvl3.FmeaId, Level3Id = lvl3.Lvl3FailureCauseId };
        var newPreventiveAction = await PostAction(preventiveAction);
        if (newPreventiveAction == null) return new List<ActionDto>();

        ActionDto detectionAction = new() { Type = ActionType.Detection, FmeaId = lvl3.FmeaId, Level3Id = lvl3.Lvl3FailureCauseId, ConnectedActionId = newPreventiveAction.Id };
        var newDetectionAction = await PostAction(detectionAction);
        if (newDetectionAction == null)
        {
            // The preventive action is taken back, so no half pair stays stored.
            try
            {
                await SmartApi.FmeaActionDELETEAsync(newPreventiveAction.Id);
            }
            catch (Exception)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
            return new List<ActionDto>();
        }
        newPreventiveAction.ConnectedActionId = newDetectionAction.Id;

        // Without the stored back link the preventive action is not shown as linked either.
        if (!await UpdateAction(newPreventiveAction)) newPreventiveAction.ConnectedActionId = null;

        return new List<ActionDto>() { newPreventiveAction, newDetectionAction };
    }

    public async Task<ActionDto> PostAction(ActionDto action)
    {
        try
        {
            return await SmartApi.FmeaActionPOSTAsync(action);
        }
        catch (Exception)
        {
            if (Debugger.IsAttached)
                Debugger.Break();
        }
        // Callers get null on failure; the pairing above then returns no actions.
        return null;
    }

    /// <summary>
    /// Returns true once the PUT completes, and false on any exception.
    /// </summary>
    public async Task<bool> UpdateAction(ActionDto action)
    {
        try
        {
            await SmartApi.FmeaActionPUTAsync(action.Id, action);
            return true;
        }
        catch (Exception)
        {
            if (Debugger.IsAttached)
                Debugger.Break();
        }
        return false;
    }
}
