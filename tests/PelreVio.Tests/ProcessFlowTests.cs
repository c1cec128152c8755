/*
 * Tests the process flow page of an FMEA against the server and checks each action through the
 * stored process-flow items. A process is a top-level item, and its single steps are items whose
 * ParentId is the process's id; both come back in one list by FMEA id. The first test types a
 * process and a step into the first row, then uses the right-click menu to add a step and a
 * process and to delete them with confirmation. The second seeds two steps whose orders differ by
 * one and checks that a step inserted between them gets a third, distinct order.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client.Pages.FMEA.ProcessFlow;
using PelreVio.DTO.Fmea;

namespace PelreVio.Tests;

/// <summary>Job 9: the process flow (/fmea/{id}/process-flow).</summary>
public class ProcessFlowTests(ServerFixture server) : PageTest(server)
{
    [Fact]
    public async Task Process_flow_names_a_typed_process_adds_steps_and_processes_by_right_click_and_deletes_them()
    {
        var fmea = await Server.NewFmeaAsync("Flow " + Guid.NewGuid());
        var cut = Render<ProcessFlow>(p => p.Add(x => x.FmeaId, fmea.Id));
        // The type select is filled once the process types, Production among them, have loaded.
        cut.WaitForAssertion(() => Assert.Contains("Production", cut.Find("tbody tr select").TextContent), Wait);
        Task<ICollection<ProcessFlowItemDto>> Stored() => Api.ProcessFlowGETByFmeaIdAsync(fmea.Id);
        // Rows are looked up again each time because adding and deleting render the table again.
        IElement Row(int index) => cut.FindAll("tbody tr")[index];
        async Task RightClickAsync(IElement cell, string menuItem)
        {
            // Button 2 is the secondary mouse button; a mouse-down with it opens the context menu,
            // and the menu item is then clicked by its text.
            await ActAsync(() => cell.MouseDownAsync(new MouseEventArgs { Button = 2 }));
            await ActAsync(() => cut.FindAll("button.dropdown-item").Single(b => b.TextContent.Contains(menuItem)).ClickAsync(new MouseEventArgs()));
        }

        // Picking the type whose option value is "0" sets the process's type parameter, which is
        // checked below.
        await ActAsync(() => Row(0).QuerySelector("select")!.ChangeAsync(new ChangeEventArgs { Value = "0" }));
        // The fourth cell holds the process name and the fifth holds the first step's name.
        await ActAsync(() => Row(0).QuerySelectorAll("td")[3].QuerySelector("input")!.ChangeAsync(new ChangeEventArgs { Value = "Turning" }));
        var process = (await EventuallyAsync(Stored, s => s.Any(p => p.ProcessName == "Turning"))).Single(p => p.ProcessName == "Turning");
        Assert.NotNull(process.ProcessTypeParameterId);

        await ActAsync(() => Row(0).QuerySelectorAll("td")[4].QuerySelector("input")!.ChangeAsync(new ChangeEventArgs { Value = "Clamp" }));
        // The step is stored as a child of the process.
        await EventuallyAsync(Stored, s => s.Any(p => p.ParentId == process.Id && p.ProcessName == "Clamp"));
        cut.WaitForElement("td.pf-cu-singleStep", Wait);
        // Adding a step to the right of the only step gives the process two children.
        await ActAsync(() => RightClickAsync(cut.FindAll("td.pf-cu-singleStep")[0], "Add Single Step to the right"));
        Assert.Equal(2, (await EventuallyAsync(Stored, s => s.Count(p => p.ParentId == process.Id) == 2)).Count(p => p.ParentId == process.Id));
        // Right-clicking the row's first cell offers process-level actions, and the result is a
        // second top-level item.
        await ActAsync(() => RightClickAsync(Row(0).QuerySelector("td")!, "Add Process below"));
        Assert.Equal(2, (await EventuallyAsync(Stored, s => s.Count(p => p.ParentId == null) == 2)).Count(p => p.ParentId == null));

        await ActAsync(() => RightClickAsync(cut.FindAll("td.pf-cu-singleStep")[0], "Delete Single Step"));
        // Deletions ask for confirmation through a Yes button.
        await ActAsync(() => cut.FindAll("button").Single(b => b.TextContent.Trim() == "Yes").ClickAsync(new MouseEventArgs()));
        Assert.DoesNotContain(await EventuallyAsync(Stored, s => s.All(p => p.ProcessName != "Clamp")), p => p.ProcessName == "Clamp");
        await ActAsync(() => RightClickAsync(Row(0).QuerySelector("td")!, "Delete Process line"));
        await ActAsync(() => cut.FindAll("button").Single(b => b.TextContent.Trim() == "Yes").ClickAsync(new MouseEventArgs()));
        Assert.DoesNotContain(await EventuallyAsync(Stored, s => s.All(p => p.ProcessName != "Turning")), p => p.ProcessName == "Turning");
    }

    [Fact]
    public async Task A_step_added_between_steps_one_order_apart_gets_an_order_of_its_own()
    {
        var fmea = await Server.NewFmeaAsync("Orders " + Guid.NewGuid());
        // Orders 10000 and 10001 leave no whole number between Press and Weld.
        var process = await Api.ProcessFlowPOSTAsync(new ProcessFlowItemDto { FmeaId = fmea.Id, Order = 10000, ProcessName = "Assembly" });
        await Api.ProcessFlowPOSTAsync(new ProcessFlowItemDto { FmeaId = fmea.Id, Order = 10000, ProcessName = "Press", ParentId = process.Id });
        await Api.ProcessFlowPOSTAsync(new ProcessFlowItemDto { FmeaId = fmea.Id, Order = 10001, ProcessName = "Weld", ParentId = process.Id });
        var cut = Render<ProcessFlow>(p => p.Add(x => x.FmeaId, fmea.Id));
        // Press is the first single step, so the right-click below targets it.
        cut.WaitForAssertion(() => Assert.Contains("Press", cut.Find("td.pf-cu-singleStep input").GetAttribute("value")), Wait);

        await ActAsync(() => cut.Find("td.pf-cu-singleStep").MouseDownAsync(new MouseEventArgs { Button = 2 }));
        await ActAsync(() => cut.FindAll("button.dropdown-item").Single(b => b.TextContent.Contains("Add Single Step to the right")).ClickAsync(new MouseEventArgs()));
        // Waits for a third child and sorts the children by order.
        var steps = (await EventuallyAsync(() => Api.ProcessFlowGETByFmeaIdAsync(fmea.Id), s => s.Count(p => p.ParentId == process.Id) == 3))
            .Where(p => p.ParentId == process.Id).OrderBy(p => p.Order).ToList();
        // The new step has no name and sits between Press and Weld.
        Assert.Equal(["Press", null, "Weld"], steps.Select(s => s.ProcessName));
        // No two steps share an order, so the insert did not reuse a neighbour's value.
        Assert.Equal(3, steps.Select(s => s.Order).Distinct().Count());
    }
}
