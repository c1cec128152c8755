/*
 * Renders the action analysis page and the AIAG-VDA form page with bUnit against the shared
 * server, after building their data through the API. Each test makes its own FMEA with a Guid in
 * its subject, so its checks can pick out its own rows among those other tests leave on the same
 * server. The first test edits a cell on the per-FMEA page, then finds that change on the page
 * rendered without an FmeaId, which also shows another FMEA's action. The second test reads the
 * form's cells by their translated column headers rather than by position.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client.Pages.FMEA.ActionAnalysis;
using PelreVio.DTO.Fmea;

namespace PelreVio.Tests;

/// <summary>Jobs 16 and 17: the action table pages (/fmea/{id}/actions, /fmea/actions) and the AIAG-VDA form.</summary>
public class ActionAndFormTests(ServerFixture server) : PageTest(server)
{
    [Fact]
    public async Task Defined_and_all_actions_show_process_function_error_and_ap_and_are_editable()
    {
        var fmea = await Server.NewFmeaAsync("Defined " + Guid.NewGuid());
        var cause = await Server.LinkedChainAsync(fmea);
        var action = await Api.FmeaActionPOSTAsync(new ActionDto { FmeaId = fmea.Id, Level3Id = cause.Lvl3FailureCauseId, Type = ActionType.Preventive, PreventiveAction = "Feed sensor" });

        // Given an FmeaId, the page shows only this FMEA's actions; the later render without one
        // also shows the actions of other FMEAs.
        var cut = Render<ActionAnalysis>(p => p.Add(x => x.FmeaId, fmea.Id));
        cut.WaitForElement(".e-grid tr.e-row", Wait);
        // The expected texts come from the linked chain made above. Its High matches the AP that
        // DataRuleTests gets from the table for severity 8, occurrence 4 and detection 7, the
        // ratings the form test finds on the same chain.
        Assert.Equal(["Assembly", "Press", "Seal not fed", "High"],
            new[] { "Process Step", "Function", "Error", "AP Before Actions" }.Select(h => ActionCell(cut, "", 0, h).TextContent.Trim()));
        // One action was posted for this FMEA, so there must be exactly one row even though other
        // tests add actions to the same server.
        Assert.Single(cut.FindAll(".e-grid tr.e-row"));

        await EditActionCellAsync(cut, "", 0, "Responsible Person", "J. Doe");
        // The edit is checked on the server through the API rather than in the page's markup.
        Assert.Equal("J. Doe", (await EventuallyAsync(() => Api.FmeaActionByFmeaIdAsync(fmea.Id), s => s.Single().ResponsiblePerson != null)).Single().ResponsiblePerson);

        var other = await Server.NewFmeaAsync("Other " + Guid.NewGuid());
        // This action has no Level3Id, so it hangs on no failure cause; the all-actions page must
        // still list it with its FMEA's subject.
        await Api.FmeaActionPOSTAsync(new ActionDto { FmeaId = other.Id, Type = ActionType.Detection, DetectionAction = "Camera" });
        var all = Render<ActionAnalysis>();
        all.WaitForAssertion(() => Assert.Contains(all.FindAll(".e-grid tr.e-row"), r => r.TextContent.Contains("Camera") && r.TextContent.Contains(other.Subject)), Wait);
        // The responsible person set on the per-FMEA page also shows on the all-actions page, next
        // to the first FMEA's subject.
        Assert.Contains(all.FindAll(".e-grid tr.e-row"), r => r.TextContent.Contains("J. Doe") && r.TextContent.Contains(fmea.Subject));
        // The edit updated the posted action in place: the FMEA's only action still has the posted
        // Id.
        Assert.Equal(action.Id, (await Api.FmeaActionByFmeaIdAsync(fmea.Id)).Single().Id);
    }

    [Fact]
    public async Task Form_shows_the_failure_chains_as_lines_under_the_step_headers()
    {
        var fmea = await Server.NewFmeaAsync("Form " + Guid.NewGuid());
        var cause = await Server.LinkedChainAsync(fmea);
        await Api.FmeaActionPOSTAsync(new ActionDto { FmeaId = fmea.Id, Level3Id = cause.Lvl3FailureCauseId, Type = ActionType.Preventive, PreventiveAction = "Feed sensor" });

        var cut = Render<PelreVio.Client.Pages.FMEA.Form.Form>(p => p.Add(x => x.FmeaId, fmea.Id));
        var line = cut.WaitForElement(".e-grid tr.e-row", Wait);
        Assert.Single(cut.FindAll(".e-grid tr.e-row"));
        // The first header row holds the group titles of the AIAG-VDA steps.
        var groups = cut.FindAll("thead tr")[0].QuerySelectorAll("th").Select(th => th.TextContent.Trim()).ToList();
        Assert.Contains("FAILURE ANALYSIS (STEP 4)", groups);
        // Only headers without a colspan are column titles, so their order matches the row's td
        // cells one for one.
        var headers = cut.FindAll("thead th").Where(th => th.GetAttribute("colspan") == null).Select(th => th.TextContent.Trim()).ToList();
        var cells = line.QuerySelectorAll("td").Select(td => td.TextContent.Trim()).ToList();
        // At finds the header by the text of the named static GlobalTranslations property, so the
        // test follows the translation. A header that is missing gives index -1, and cells[-1]
        // throws ArgumentOutOfRangeException.
        string At(string field) => cells[headers.IndexOf(typeof(PelreVio.Translations.GlobalTranslations).GetProperty(field)!.GetValue(null) as string ?? "")];
        // Severity 8, occurrence 4 and detection 7 give High, the same AP the chain shows on the
        // action page.
        Assert.Equal(["Assembly", "Press", "Leak", "8", "Seal missing", "Seal not fed", "4", "7", "High", "Feed sensor"],
            new[] { "Form_Step2_MainSubject", "Form_Step2_ProcessStep", "Form_Step4_FailureEffects", "Form_Step4_Significance", "Form_Step4_FailureModeProcessStep",
                "Form_Step4_ErrorCauseWorkElement", "Form_Step5_Occurrence", "Form_Step5_Detection", "Form_Step5_ApValue", "Form_Step6_PreventionAction" }.Select(At));
    }
}
