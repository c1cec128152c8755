using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client.Pages.FMEA.ActionAnalysis;
using PelreVio.DTO.Fmea;

namespace PelreVio.Tests;

/// <summary>Job 16: defined actions (/fmea/{id}/actions) and all actions (/fmea/actions).</summary>
public class ActionTableTests(ServerFixture server) : PageTest(server)
{
    /// <summary>The action table's cell in a row under a header.</summary>
    internal static IElement Cell<T>(IRenderedComponent<T> cut, string scope, int row, string header) where T : IComponent
    {
        var grid = cut.Find((scope + " .e-grid").Trim());
        var headers = grid.QuerySelectorAll("thead th").Select(th => th.TextContent.Trim()).ToList();
        return grid.QuerySelectorAll("tbody tr.e-row")[row].QuerySelectorAll("td")[headers.IndexOf(header)];
    }

    /// <summary>Batch edit of one cell: double-click, type, leave the cell.</summary>
    internal static async Task EditCellAsync<T>(IRenderedComponent<T> cut, string scope, int row, string header, string text) where T : IComponent
    {
        await PageTest.ActAsync(() => Cell(cut, scope, row, header).DoubleClickAsync(new MouseEventArgs()));
        await PageTest.ActAsync(() => Cell(cut, scope, row, header).QuerySelector("input")!.ChangeAsync(new ChangeEventArgs { Value = text }));
        await PageTest.ActAsync(() => Cell(cut, scope, row, header).FocusOutAsync(new FocusEventArgs()));
    }

    [Fact]
    public async Task Defined_and_all_actions_show_process_function_error_and_ap_and_are_editable()
    {
        var fmea = await Server.NewFmeaAsync("Defined " + Guid.NewGuid());
        var process = await Api.ProcessFlowPOSTAsync(new ProcessFlowItemDto { FmeaId = fmea.Id, Order = 10000, ProcessName = "Assembly" });
        var step = await Api.ProcessFlowPOSTAsync(new ProcessFlowItemDto { FmeaId = fmea.Id, Order = 10000, ProcessName = "Press", ParentId = process.Id });
        var effect = await Api.Lvl1FailureEffectPOSTAsync(new Lvl1FailureEffectDto { FmeaId = fmea.Id, FunctionType = FunctionTypeEnum.EndUser, Severity = 8 });
        var mode = await Api.Lvl2FailureModePOSTAsync(new Lvl2FailureModeDto { FmeaId = fmea.Id, FailureMode = "Seal missing", ProcessIdsControlPlanRelevant = [] });
        var cause = await Api.Lvl3FailureCausePOSTAsync(new Lvl3FailureCauseDto { FmeaId = fmea.Id, ProcessFlowItemId = step.Id, FailureCauseOfTheWorkElement = "Seal not fed", OccurrenceOfTheFC = 4, DetectionOfTheFcFm = 7 });
        await Api.NetworkLvl1Lvl2POSTAsync(new NetworkLvl1Lvl2Dto { FmeaId = fmea.Id, Lvl1FailureEffectId = effect.Lvl1FailureEffectId, Lvl2FailureModeId = mode.Lvl2FailureModeId });
        await Api.NetworkLvl2Lvl3POSTAsync(new NetworkLvl2Lvl3Dto { FmeaId = fmea.Id, Lvl2FailureModeId = mode.Lvl2FailureModeId, Lvl3FailureCauseId = cause.Lvl3FailureCauseId });
        var action = await Api.FmeaActionPOSTAsync(new ActionDto { FmeaId = fmea.Id, Level3Id = cause.Lvl3FailureCauseId, Type = ActionType.Preventive, PreventiveAction = "Feed sensor" });

        var cut = Render<ActionAnalysis>(p => p.Add(x => x.FmeaId, fmea.Id));
        cut.WaitForElement(".e-grid tr.e-row", Wait);
        Assert.Equal(["Assembly", "Press", "Seal not fed", "High"],
            new[] { "Process Step", "Function", "Error", "AP Before Actions" }.Select(h => Cell(cut, "", 0, h).TextContent.Trim()));
        Assert.Single(cut.FindAll(".e-grid tr.e-row"));

        await EditCellAsync(cut, "", 0, "Responsible Person", "J. Doe");
        Assert.Equal("J. Doe", (await EventuallyAsync(() => Api.FmeaActionByFmeaIdAsync(fmea.Id), s => s.Single().ResponsiblePerson != null)).Single().ResponsiblePerson);

        var other = await Server.NewFmeaAsync("Other " + Guid.NewGuid());
        await Api.FmeaActionPOSTAsync(new ActionDto { FmeaId = other.Id, Type = ActionType.Detection, DetectionAction = "Camera" });
        var all = Render<ActionAnalysis>();
        all.WaitForAssertion(() => Assert.Contains(all.FindAll(".e-grid tr.e-row"), r => r.TextContent.Contains("Camera") && r.TextContent.Contains(other.Subject)), Wait);
        Assert.Contains(all.FindAll(".e-grid tr.e-row"), r => r.TextContent.Contains("J. Doe") && r.TextContent.Contains(fmea.Subject));
        Assert.Equal(action.Id, (await Api.FmeaActionByFmeaIdAsync(fmea.Id)).Single().Id);
    }
}
