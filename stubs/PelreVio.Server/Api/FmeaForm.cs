// Stand-in for the server's Smart API: the AIAG-VDA form lines of an FMEA, computed from its stored
// failure net, process flow, parameters and actions.
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Shared;
using PelreVio.Server.Data;

namespace PelreVio.Server.Api;

public static class FmeaForm
{
    /// <summary>
    /// One line per failure chain: a cause with one of its modes and that mode's effects (a cause
    /// linked to no mode still gets a line). Lines run in process flow order, then cause and mode
    /// order; the step numbers of FmeaFormLineDto's names say where each value goes, and several
    /// values in one cell are joined with "&lt;br&gt;".
    /// </summary>
    public static List<FmeaFormLineDto> Lines(MemoryStore s, int fmeaId)
    {
        var flow = s.ProcessFlow.Where(p => p.FmeaId == fmeaId).ToList();
        var effects = s.Lvl1.Where(x => x.FmeaId == fmeaId).OrderBy(x => x.FunctionType).ThenBy(x => x.Order).ToList();
        var modes = s.Lvl2.Where(x => x.FmeaId == fmeaId).OrderBy(x => x.Order).ToList();
        var network12 = s.NetworkLvl1Lvl2.Where(n => n.FmeaId == fmeaId).ToList<INetworkLvl1Lvl2>();
        var network23 = s.NetworkLvl2Lvl3.Where(n => n.FmeaId == fmeaId).ToList();
        var actions = s.Actions.Where(a => a.FmeaId == fmeaId).OrderBy(a => a.No).ToList();
        string? ParameterText(int? id) => s.Parameters.Find(p => p.Parameter.ParameterId == id)?.Parameter is { } p ? p.Symbol ?? p.Value : null;

        var causes = s.Lvl3.Where(c => c.FmeaId == fmeaId)
            .Select(cause =>
            {
                var step = flow.Find(p => p.Id == cause.ProcessFlowItemId);
                var process = step?.ParentId is int parentId ? flow.Find(p => p.Id == parentId) : step;
                return (Cause: cause, Process: process, Step: step?.ParentId is null ? null : step);
            })
            .OrderBy(x => x.Process?.Order).ThenBy(x => x.Step?.Order).ThenBy(x => x.Cause.Order);

        var lines = new List<FmeaFormLineDto>();
        foreach (var (cause, process, step) in causes)
        {
            var causeModes = modes.Where(m => network23.Any(n => n.Lvl3FailureCauseId == cause.Lvl3FailureCauseId && n.Lvl2FailureModeId == m.Lvl2FailureModeId)).ToList<Lvl2FailureModeDto?>();
            var causeActions = actions.Where(a => a.Level3Id == cause.Lvl3FailureCauseId).ToList();
            foreach (var mode in causeModes.Count > 0 ? causeModes : [null])
            {
                var modeEffects = mode is null ? [] : effects.Where(e => network12.Any(n => n.Lvl2FailureModeId == mode.Lvl2FailureModeId && n.Lvl1FailureEffectId == e.Lvl1FailureEffectId)).ToList();
                var ap = mode is null ? null : cause.GetApValue(mode, network12, effects.ToList<ILvl1FailureEffect>());
                var line = new FmeaFormLineDto
                {
                    Step1SubjectNo = lines.Count + 1,
                    Step2MainSubject = process?.ProcessName,
                    Step2ProcessStep = step?.ProcessName,
                    Step2ProcessWorkElement = Join(ParameterText(cause.ProcessWorkElementsTypeId), cause.ProcessWorkElements),
                    Step3FunctionProcessItem = Join(modeEffects.Select(e => e.Function).Distinct().ToArray()),
                    Step3FunctionProcessStep = Join(mode?.FunctionAndRequirement, mode?.ProductCharacteristic),
                    Step3SpecialCharacteristicProduct = ParameterText(mode?.SpecialCharacteristicsId),
                    Step3FunctionProcessWorkElement = cause.ProcessWorkElementFunction,
                    Step4FailureEffects = Join(modeEffects.Select(e => e.FailureEffects).ToArray()),
                    Step4Significance = modeEffects.Max(e => e.Severity),
                    Step4FailureModeProcessStep = mode?.FailureMode,
                    Step4SpecialCharacteristicOfFM = ParameterText(mode?.SpecialCharacteristicsId),
                    Step4ErrorCauseWorkElement = cause.FailureCauseOfTheWorkElement,
                    Step5PreventionControlOfFC = cause.CurrentPreventionControlOfFC,
                    Step5Occurrence = cause.OccurrenceOfTheFC,
                    Step5DetectionControlOfFC = cause.CurrentDetectionControlForFcOrFM,
                    Step5Detection = cause.DetectionOfTheFcFm,
                    Step5ApValue = ap?.ToString(),
                    Step5SpecialCharacteristicsProcess = ParameterText(cause.SpecialCharacteristicsProcessId)
                };
                if (causeActions.Count > 0)
                    AddActions(line, cause, causeActions, modeEffects);
                lines.Add(line);
            }
        }
        return lines;
    }

    /// <summary>
    /// Step 6: the cause's actions, the ratings after them (the highest O and D the actions give,
    /// else the cause's own) and the AP of those.
    /// </summary>
    private static void AddActions(FmeaFormLineDto line, Lvl3FailureCauseDto cause, List<ActionDto> actions, List<Lvl1FailureEffectDto> modeEffects)
    {
        var occurrence = actions.Max(a => a.Occurrence);
        var detection = actions.Max(a => a.Detection);
        line.Step6PreventionAction = Join(actions.Where(a => a.Type == ActionType.Preventive).Select(a => a.PreventiveAction).ToArray());
        line.Step6DetectionAction = Join(actions.Where(a => a.Type == ActionType.Detection).Select(a => a.DetectionAction).ToArray());
        line.Step6ResponsiblePerson = Join(actions.Select(a => a.ResponsiblePerson).Distinct().ToArray());
        line.Step6TargetCompletionDate = Join(actions.Select(a => a.TargetCompletionDate?.ToString("yyyy-MM-dd")).ToArray());
        line.Step6Status = Join(actions.Select(a => a.Status is double status ? $"{status * 100:0} %" : null).ToArray());
        line.Step6ActionTakenWithPointerToEvidence = Join(actions.Select(a => a.ActionTakenWithPointerToEvidence).ToArray());
        line.Step6CompletionDate = Join(actions.Select(a => a.CompletionDate).ToArray());
        line.Step6Significance = line.Step4Significance;
        line.Step6Occurrence = occurrence;
        line.Step6Discovery = detection?.ToString();
        line.Step6SpecialCharacteristics = Join(actions.Select(a => a.SpecialCharacteristic).ToArray());

        // As ApValues' own rule for a mode: an effect without severity counts as 1.
        int? severity = modeEffects.Count > 0 ? modeEffects.Max(e => e.Severity ?? 1) : null;
        int? o = occurrence ?? cause.OccurrenceOfTheFC;
        int? d = detection ?? cause.DetectionOfTheFcFm;
        if (severity is >= 1 and <= 10 && o is >= 1 and <= 10 && d is >= 1 and <= 10)
            line.Step6PfmeaAp = ApValues.GetApValue(severity.Value, o.Value, d.Value).ToString();
    }

    private static string? Join(params string?[] values)
    {
        var text = string.Join("<br>", values.Where(v => !string.IsNullOrWhiteSpace(v)));
        return text.Length == 0 ? null : text;
    }
}
