/*
 * Exercises the parameter page of one FMEA. The user picks a type in the type list and then uses
 * the grid toolbar to add, edit and delete parameters of an unlocked type, while a locked type
 * keeps its editing buttons disabled. Changes are checked against the parameter links stored for
 * the Specification type. Partway through, a second user's page is opened on a different type, to
 * check that the first page's next edit still reaches its own row.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.DTO.Fmea;
using ParameterPage = PelreVio.Client.Pages.FMEA.Parameter.Parameter;

namespace PelreVio.Tests;

/// <summary>Job 18: parameters (/fmea/{id}/parameter).</summary>
public class ParameterTests(ServerFixture server) : PageTest(server)
{
    [Fact]
    public async Task Parameters_of_an_unlocked_type_are_added_edited_and_deleted_and_a_locked_type_is_read_only()
    {
        var fmea = await Server.NewFmeaAsync("Parameter " + Guid.NewGuid());
        var cut = Render<ParameterPage>(p => p.Add(x => x.FmeaId, fmea.Id));
        // Finds the type list through the first list item's parent, then clicks the entry whose
        // text equals the type name.
        Task PickAsync(string type) => ActAsync(() => cut.Find("li.list-group-item").ParentElement!.Children.Single(li => li.TextContent.Trim() == type).ClickAsync(new MouseEventArgs()));
        Task ToolbarAsync(string name) => ActAsync(() => cut.FindAll(".e-toolbar button").Single(b => b.TextContent.Trim() == name).ClickAsync(new MouseEventArgs()));
        // Selects a row by clicking a cell whose trimmed text equals the given text; if several
        // cells match, First takes the topmost.
        Task RowAsync(string text) => ActAsync(() => cut.FindAll("tr.e-row td.e-rowcell").First(td => td.TextContent.Trim() == text).ClickAsync(new MouseEventArgs()));
        // Covers both edit modes, an inline edited row or a dialog, whichever one the grid is
        // using.
        Task TypeAsync(string text) => ActAsync(() => cut.Find("tr.e-editedrow input[type=text], .modal-body input[type=text]").InputAsync(new ChangeEventArgs { Value = text }));
        // Reads the Specification links by the FMEA's mode, id and company and takes each linked
        // parameter's value.
        async Task<List<string?>> Stored() => (await Api.ParameterLinkAllAsync(ParameterTypeEnum.Specification, fmea.FmeaMode, fmea.Id, fmea.CompanyId)).Select(l => l.Parameter.Value).ToList();

        cut.WaitForElement(".e-grid .e-toolbar", Wait);
        await PickAsync("Team");
        cut.WaitForAssertion(() => Assert.Contains("Production", cut.Find(".e-grid").TextContent), Wait);
        // Team is read-only: Add, Edit and Delete are all disabled, and the other toolbar buttons
        // are not checked.
        Assert.True(cut.FindAll(".e-toolbar button").Where(b => b.TextContent.Trim() is "Add" or "Edit" or "Delete").All(b => b.HasAttribute("disabled")));

        await PickAsync("Specification");
        cut.WaitForAssertion(() => Assert.Contains("Customer standard", cut.Find(".e-grid").TextContent), Wait);
        await ToolbarAsync("Add");
        await TypeAsync("Gauge drawing");
        // Update ends the add and saves it, and the stored check waits for that save.
        await ToolbarAsync("Update");
        Assert.Contains("Gauge drawing", await EventuallyAsync(Stored, s => s.Contains("Gauge drawing")));

        // Waits for the grid to show the new value before its row is selected.
        cut.WaitForAssertion(() => Assert.Contains("Gauge drawing", cut.Find(".e-grid").TextContent), Wait);
        await RowAsync("Gauge drawing");
        await ToolbarAsync("Edit");
        await TypeAsync("Gauge drawing B");
        await ToolbarAsync("Update");
        Assert.Contains("Gauge drawing B", await EventuallyAsync(Stored, s => s.Contains("Gauge drawing B")));

        cut.WaitForAssertion(() => Assert.Contains("Gauge drawing B", cut.Find(".e-grid").TextContent), Wait);

        // Another user reads another type meanwhile; this user's next edit still finds its row.
        await using var other = new BunitContext();
        // Uses the same admin, but with its own renderer and its own page state.
        Configure(other, Api, Server.AdminId, ServerFixture.AdminEmail);
        var second = other.Render<ParameterPage>(p => p.Add(x => x.FmeaId, fmea.Id));
        second.WaitForElement(".e-grid .e-toolbar", Wait);
        // The click is dispatched through the second context's own dispatcher because this
        // component belongs to that renderer.
        await other.Renderer.Dispatcher.InvokeAsync(() => second.Find("li.list-group-item").ParentElement!.Children.Single(li => li.TextContent.Trim() == "Team").ClickAsync(new MouseEventArgs()));
        second.WaitForAssertion(() => Assert.Contains("Production", second.Find(".e-grid").TextContent), Wait);
        // Selects the row after the other page has changed type; the edit must still reach the
        // Specification row.
        await RowAsync("Gauge drawing B");
        await ToolbarAsync("Edit");
        await TypeAsync("Gauge drawing C");
        await ToolbarAsync("Update");
        cut.WaitForAssertion(() => Assert.Contains("Gauge drawing C", cut.Find(".e-grid").TextContent), Wait);

        await RowAsync("Gauge drawing C");
        await ToolbarAsync("Delete");
        // Waiting first and then checking DoesNotContain confirms that the delete reached storage.
        Assert.DoesNotContain("Gauge drawing C", await EventuallyAsync(Stored, s => !s.Contains("Gauge drawing C")));
    }
}
