/*
 * Drives the FMEA Smart page with bUnit against the in-process server of the shared fixture. Each
 * test creates its own FMEA, seeds structure through the API where it needs it, and renders the
 * page. It then acts on cells, context menus, dialogs and the speed dial through ActAsync, so
 * every element is found and triggered on the renderer's dispatcher. Results are checked by
 * polling the server's API with EventuallyAsync until the stored records show the change. The
 * helpers find cells by CSS class and by position, so they depend on the order of the page's rows
 * and columns.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client.Pages.FMEA.Smart;
using PelreVio.DTO.Fmea;

namespace PelreVio.Tests;

/// <summary>Jobs 10 to 15: the FMEA Smart page (/fmea/{id}/smart).</summary>
public class SmartTests(ServerFixture server) : PageTest(server)
{
    /// <summary>
    /// Blocks until the first level-1 cell is rendered, so the page has loaded its data; finds made
    /// earlier would run against markup with no cells.
    /// </summary>
    private IRenderedComponent<Smart> Open(FmeaDto fmea)
    {
        var cut = Render<Smart>(p => p.Add(x => x.FmeaId, fmea.Id));
        cut.WaitForElement("td.sqs-lvl1-column", Wait);
        return cut;
    }

    /// <summary>Right-click, then the item of the level's menu (level 1's menu comes first in the page, level 3's last).</summary>
    private async Task RightClickAsync(IRenderedComponent<Smart> cut, Func<IElement> cell, string menuItem, bool level3 = false)
    {
        // Button 2 is the right mouse button. The mouse-down finishes before the menu items are
        // looked up, so FindAll sees the markup it rendered.
        await ActAsync(() => cell().MouseDownAsync(new MouseEventArgs { Button = 2 }));
        var items = cut.FindAll("button.dropdown-item").Where(b => b.TextContent.Trim() == menuItem);
        // Several levels render menus with the same item texts, so the level's menu is chosen by
        // its position in the page.
        await ActAsync(() => (level3 ? items.Last() : items.First()).ClickAsync(new MouseEventArgs()));
    }

    private async Task SubmitDialogAsync(IRenderedComponent<Smart> cut, string field, string value)
    {
        // The [id$=_field] selector matches the dialog input whose id ends in an underscore and
        // the field name, so a property name is enough to find it.
        await ActAsync(() => cut.Find($".sf-dialog [id$=_{field}]").ChangeAsync(new ChangeEventArgs { Value = value }));
        await ActAsync(() => cut.Find(".sf-dialog form").SubmitAsync());
    }

    [Fact]
    public async Task Level_1_saves_function_effect_and_severity_inline_and_in_the_dialog_and_adds_and_deletes_columns()
    {
        // The GUID keeps the subject unique, because every test class in the collection shares one
        // server and its data.
        var fmea = await Server.NewFmeaAsync("Lvl1 " + Guid.NewGuid());
        var cut = Open(fmea);
        // Counts only rows that hold a level-1 cell, from zero. The test types the function into
        // row 0 and the effect into row 1.
        IElement Cell(int row, int column) => cut.FindAll("tr").Where(r => r.QuerySelector("td.sqs-lvl1-column") != null).ElementAt(row).QuerySelectorAll("td")[column];
        async Task TypeInPlaceAsync(int row, string text)
        {
            // Each step finds the cell again, because the render after the previous event can
            // replace the element.
            await ActAsync(() => Cell(row, 0).QuerySelector(".e-editable-overlay-icon")!.ClickAsync(new MouseEventArgs()));
            await ActAsync(() => Cell(row, 0).QuerySelector("textarea")!.ChangeAsync(new ChangeEventArgs { Value = text }));
            await ActAsync(() => Cell(row, 0).QuerySelector("button[title=Save]")!.ClickAsync(new MouseEventArgs()));
        }
        Task<ICollection<Lvl1FailureEffectDto>> Stored() => Api.Lvl1FailureEffectByFmeaIdAsync(fmea.Id);

        // Takes the render count before the first save, so the wait below can tell that a later
        // render has happened.
        var renders = cut.RenderCount;
        await TypeInPlaceAsync(0, "Holds the part");
        await EventuallyAsync(Stored, s => s.Any(l => l.Function == "Holds the part"));
        // The page renders again once the new column holds the id the server gave it.
        cut.WaitForState(() => cut.RenderCount > renders, Wait);
        await TypeInPlaceAsync(1, "Part falls");
        // Sets the severity through the numeric input in the level-1 filter cell. The read-back
        // waits until one record holds both this severity and the effect text.
        await ActAsync(() => cut.Find("td.lvl1-context-menu-filter .sf-numeric input").ChangeAsync(new ChangeEventArgs { Value = "8" }));
        var lvl1 = (await EventuallyAsync(Stored, s => s.Any(l => l.Severity == 8 && l.FailureEffects == "Part falls"))).Single();
        // Single shows that the function, the effect and the severity all went into the same
        // level-1 record, which is expected to be of type EndUser.
        Assert.Equal(("Holds the part", FunctionTypeEnum.EndUser), (lvl1.Function, lvl1.FunctionType));

        await ActAsync(() => Cell(0, 0).DoubleClickAsync(new MouseEventArgs()));
        await SubmitDialogAsync(cut, "Function", "Clamps the part");
        await EventuallyAsync(Stored, s => s.Any(l => l.Function == "Clamps the part"));

        await RightClickAsync(cut, () => Cell(0, 0), "Add Column Right");
        // Adding a column to the right gives a second record of the same function type.
        Assert.Equal(2, (await EventuallyAsync(Stored, s => s.Count == 2)).Count(l => l.FunctionType == FunctionTypeEnum.EndUser));
        await RightClickAsync(cut, () => Cell(0, 0), "Delete Column");
        // After column 0 is deleted, one record is left and it must not be the first one saved, so
        // the original column is the one removed.
        Assert.DoesNotContain(await EventuallyAsync(Stored, s => s.Count == 1), l => l.Lvl1FailureEffectId == lvl1.Lvl1FailureEffectId);
    }

    [Fact]
    public async Task Level_2_saves_mode_characteristic_specification_and_sc_inline_and_in_the_dialog_and_adds_and_deletes_lines()
    {
        var fmea = await Server.NewFmeaAsync("Lvl2 " + Guid.NewGuid());
        var cut = Open(fmea);
        // Each level-2 line is a row with this class. Its three filter inputs hold the mode, the
        // characteristic and the specification, in that order.
        IElement Line(int index) => cut.FindAll("tr.lvl2-freeze-observation")[index];
        Task<ICollection<Lvl2FailureModeDto>> Stored() => Api.Lvl2FailureModeByFmeaIdAsync(fmea.Id);

        await ActAsync(() => Line(0).QuerySelectorAll("input.lvl2-context-menu-filter")[0].ChangeAsync(new ChangeEventArgs { Value = "Bore too small" }));
        // The other fields are changed only after the server holds the one record that the first
        // input created.
        await EventuallyAsync(Stored, s => s.Count == 1);
        await ActAsync(() => Line(0).QuerySelectorAll("input.lvl2-context-menu-filter")[1].ChangeAsync(new ChangeEventArgs { Value = "Bore diameter" }));
        await ActAsync(() => Line(0).QuerySelectorAll("input.lvl2-context-menu-filter")[2].ChangeAsync(new ChangeEventArgs { Value = "10 +0.1" }));
        // Gives the line's drop-down the option value 0. The read-back then waits until
        // SpecialCharacteristicsId is set.
        await ActAsync(() => Line(0).QuerySelector("select")!.ChangeAsync(new ChangeEventArgs { Value = "0" }));
        var lvl2 = (await EventuallyAsync(Stored, s => s.Single().SpecialCharacteristicsId != null)).Single();
        Assert.Equal(("Bore too small", "Bore diameter", "10 +0.1"), (lvl2.FailureMode, lvl2.ProductCharacteristic, lvl2.Specification));

        await ActAsync(() => Line(0).QuerySelectorAll("td.sticky-col")[0].DoubleClickAsync(new MouseEventArgs()));
        await SubmitDialogAsync(cut, "FailureMode", "Bore too large");
        await EventuallyAsync(Stored, s => s.Single().FailureMode == "Bore too large");

        await RightClickAsync(cut, () => Line(0).QuerySelectorAll("td.sticky-col")[0], "Add Line Below");
        Assert.Equal(2, (await EventuallyAsync(Stored, s => s.Count == 2)).Count);
        await RightClickAsync(cut, () => Line(0).QuerySelectorAll("td.sticky-col")[0], "Delete Line");
        Assert.DoesNotContain(await EventuallyAsync(Stored, s => s.Count == 1), l => l.Lvl2FailureModeId == lvl2.Lvl2FailureModeId);
    }

    /// <summary>A process with one step; with a net, a cause of the step, a mode and an effect (S 8, O 4, D 7); the process shown.</summary>
    private async Task<(ProcessFlowItemDto Step, Lvl1FailureEffectDto Effect, Lvl2FailureModeDto Mode, Lvl3FailureCauseDto Cause)> StructureAsync(FmeaDto fmea, bool net)
    {
        // The process and its step both use Order 10000; ParentId makes the step a child of the
        // process.
        var process = await Api.ProcessFlowPOSTAsync(new ProcessFlowItemDto { FmeaId = fmea.Id, Order = 10000, ProcessName = "Assembly" });
        var step = await Api.ProcessFlowPOSTAsync(new ProcessFlowItemDto { FmeaId = fmea.Id, Order = 10000, ProcessName = "Press", ParentId = process.Id });
        // The view config lists the process as visible only when there is a net. The test without
        // a net expands the process itself and then expects exactly one visible id.
        await Api.SmartViewConfigPOSTAsync(new SmartViewConfigDto { FmeaId = fmea.Id, VisibleProcessIds = net ? [process.Id] : [] });
        // Without a net, the effect, the mode and the cause are not created and come back as null;
        // the callers discard them.
        if (!net) return (step, null!, null!, null!);
        var effect = await Api.Lvl1FailureEffectPOSTAsync(new Lvl1FailureEffectDto { FmeaId = fmea.Id, Order = 1000, FunctionType = FunctionTypeEnum.EndUser, FailureEffects = "Leak", Severity = 8 });
        var mode = await Api.Lvl2FailureModePOSTAsync(new Lvl2FailureModeDto { FmeaId = fmea.Id, Order = 1000, FailureMode = "Seal missing", ProcessIdsControlPlanRelevant = [] });
        var cause = await Api.Lvl3FailureCausePOSTAsync(new Lvl3FailureCauseDto { FmeaId = fmea.Id, ProcessFlowItemId = step.Id, Order = 1000, FailureCauseOfTheWorkElement = "Seal not fed", OccurrenceOfTheFC = 4, DetectionOfTheFcFm = 7 });
        return (step, effect, mode, cause);
    }

    /// <summary>
    /// Runs the same three steps as the level-1 helper, but takes the editor as a function so that
    /// every step finds it afresh.
    /// </summary>
    private async Task TypeInPlaceAsync(Func<IElement> editor, string text)
    {
        await ActAsync(() => editor().QuerySelector(".e-editable-overlay-icon")!.ClickAsync(new MouseEventArgs()));
        await ActAsync(() => editor().QuerySelector("textarea")!.ChangeAsync(new ChangeEventArgs { Value = text }));
        await ActAsync(() => editor().QuerySelector("button[title=Save]")!.ClickAsync(new MouseEventArgs()));
    }

    /// <summary>
    /// Opens the speed dial with its button, then clicks the item whose title attribute matches.
    /// Both steps run inside one call on the dispatcher.
    /// </summary>
    private Task SpeedDialAsync(IRenderedComponent<Smart> cut, string title) => ActAsync(async () =>
    {
        await ActAsync(() => cut.Find(".sf-speeddial > button").ClickAsync(new MouseEventArgs()));
        await ActAsync(() => cut.Find($".sf-speeddial li[title='{title}']").ClickAsync(new MouseEventArgs()));
    });

    [Fact]
    public async Task Level_3_expands_a_process_and_saves_4m_element_function_cause_pc_o_dc_d_and_sc_and_adds_and_deletes_columns()
    {
        var fmea = await Server.NewFmeaAsync("Lvl3 " + Guid.NewGuid());
        var (step, _, _, _) = await StructureAsync(fmea, net: false);
        var cut = Open(fmea);
        // Clicking the process cell expands it. The config read below shows that the expansion was
        // stored as one visible process.
        await ActAsync(() => cut.Find("td.sqs-process-column").ClickAsync(new MouseEventArgs()));
        await SpeedDialAsync(cut, "Show PC|DC");
        // Waits until the number of editors is a multiple of five, since each of the five rows has
        // the same number of columns.
        cut.WaitForAssertion(() => Assert.Equal(0, cut.FindAll(".lvl3-context-menu .e-inplaceeditor").Count % 5), Wait);
        Assert.Single((await Api.SmartViewConfigByFmeaAsync(fmea.Id)).Single().VisibleProcessIds);
        // The five in-place rows (element, function, cause, PC, DC); the first column of each.
        IElement Editor(int row)
        {
            var editors = cut.FindAll(".lvl3-context-menu .e-inplaceeditor");
            // Editors are listed row by row, so with N editors each row holds N / 5, and row * N /
            // 5 is the first editor of a row. For example, with 10 editors, row 2 starts at index
            // 4.
            return editors[row * editors.Count / 5];
        }
        Task<ICollection<Lvl3FailureCauseDto>> Stored() => Api.Lvl3FailureCauseByFmeaIdAsync(fmea.Id);

        // Changing the first level-3 drop-down creates the cause record, which the wait reads back
        // as the only one.
        await ActAsync(() => cut.Find(".lvl3-context-menu select").ChangeAsync(new ChangeEventArgs { Value = "0" }));
        await EventuallyAsync(Stored, s => s.Count == 1);
        string[] texts = ["Operator", "Inserts the seal", "Seal not fed", "Feeder check", "Camera"];
        // The texts and the field readers are parallel: the reader at index i reads back the text
        // typed into editor row i.
        Func<Lvl3FailureCauseDto, string?>[] fields = [c => c.ProcessWorkElements, c => c.ProcessWorkElementFunction,
            c => c.FailureCauseOfTheWorkElement, c => c.CurrentPreventionControlOfFC, c => c.CurrentDetectionControlForFcOrFM];
        for (var i = 0; i < texts.Length; i++)
        {
            // The lambdas capture the loop variable, but each one runs only while it is awaited in
            // its own iteration, so i still holds that iteration's value.
            await TypeInPlaceAsync(() => Editor(i), texts[i]);
            Assert.Equal(texts[i], fields[i]((await EventuallyAsync(Stored, s => fields[i](s.Single()) == texts[i])).Single()));
        }
        // O and D, and 4M and SC, are two rows of numbers and of drop-downs; the first column of each.
        IElement FirstColumn(string selector, int row)
        {
            var all = cut.FindAll(".lvl3-context-menu " + selector);
            // Uses the same arithmetic with two rows: with 4 inputs, row 1 starts at index 2.
            return all[row * all.Count / 2];
        }
        // The first numeric row takes the occurrence, the second the detection, and the second
        // drop-down row the SC. The first drop-down was set earlier, and the 4M type id check
        // below reads it back.
        await ActAsync(() => FirstColumn(".sf-numeric input", 0).ChangeAsync(new ChangeEventArgs { Value = "4" }));
        await ActAsync(() => FirstColumn(".sf-numeric input", 1).ChangeAsync(new ChangeEventArgs { Value = "7" }));
        await ActAsync(() => FirstColumn("select", 1).ChangeAsync(new ChangeEventArgs { Value = "0" }));
        var cause = (await EventuallyAsync(Stored, s => s.Single().SpecialCharacteristicsProcessId != null && s.Single().DetectionOfTheFcFm == 7)).Single();
        Assert.Equal(texts, fields.Select(field => field(cause)));
        Assert.Equal((step.Id, 4, true), (cause.ProcessFlowItemId, cause.OccurrenceOfTheFC, cause.ProcessWorkElementsTypeId != null));

        // Editor row 2 is the cause; a double-click on its cell opens the dialog for that field.
        await ActAsync(() => Editor(2).Closest("td")!.DoubleClickAsync(new MouseEventArgs()));
        await SubmitDialogAsync(cut, "FailureCauseOfTheWorkElement", "Seal torn");
        await EventuallyAsync(Stored, s => s.Single().FailureCauseOfTheWorkElement == "Seal torn");

        // The add button gives a second cause, and a column added to the left of the first one
        // gives a third.
        await ActAsync(() => cut.Find(".lvl3-context-menu button.lvl3-add-button").ClickAsync(new MouseEventArgs()));
        await EventuallyAsync(Stored, s => s.Count == 2);
        await RightClickAsync(cut, () => Editor(2).Closest("td")!, "Add Column to the Left", level3: true);
        Assert.Equal(3, (await EventuallyAsync(Stored, s => s.Count == 3)).Count);
        // Finds the column to delete by its text, because the column inserted on the left has
        // moved it from the first position.
        await RightClickAsync(cut, () => cut.FindAll(".lvl3-context-menu .e-inplaceeditor").First(e => e.TextContent.Contains("Seal torn")).Closest("td")!, "Delete Column", level3: true);
        Assert.DoesNotContain(await EventuallyAsync(Stored, s => s.Count == 2), c => c.Lvl3FailureCauseId == cause.Lvl3FailureCauseId);
    }

    [Fact]
    public async Task Networks_link_effects_to_modes_and_modes_to_causes_and_a_linked_cell_shows_its_ap_colour()
    {
        var fmea = await Server.NewFmeaAsync("Net " + Guid.NewGuid());
        var (_, effect, mode, cause) = await StructureAsync(fmea, net: true);
        var cut = Open(fmea);
        // Only enabled checkboxes are used, here and in CauseCell, so the wait makes sure one
        // exists before any linking.
        cut.WaitForElement("tr.sqs-network-tr input[type=checkbox]:not([disabled])", Wait);

        // The checkbox in the level-2 line links the effect to the mode, and the read-back expects
        // exactly that pair.
        await ActAsync(() => cut.Find("tr.lvl2-freeze-observation input[type=checkbox]").ChangeAsync(new ChangeEventArgs { Value = true }));
        var link = (await EventuallyAsync(() => Api.NetworkLvl1Lvl2ByFmeaIdAsync(fmea.Id), n => n.Count == 1)).Single();
        Assert.Equal((effect.Lvl1FailureEffectId, mode.Lvl2FailureModeId), (link.Lvl1FailureEffectId, link.Lvl2FailureModeId));

        // The cause cell is the parent of the last enabled checkbox in the first network row that
        // has one.
        IElement CauseCell() => cut.FindAll("tr.sqs-network-tr").First(r => r.QuerySelector("input[type=checkbox]:not([disabled])") != null)
            .QuerySelectorAll("input[type=checkbox]:not([disabled])").Last().ParentElement!;
        Assert.Contains("unset", CauseCell().GetAttribute("style"));
        await ActAsync(() => CauseCell().QuerySelector("input")!.ChangeAsync(new ChangeEventArgs { Value = true }));
        var causeLink = (await EventuallyAsync(() => Api.NetworkLvl2Lvl3ByFmeaIdAsync(fmea.Id), n => n.Count == 1)).Single();
        Assert.Equal((mode.Lvl2FailureModeId, cause.Lvl3FailureCauseId), (causeLink.Lvl2FailureModeId, causeLink.Lvl3FailureCauseId));
        cut.WaitForAssertion(() => Assert.Contains("#ef0000", CauseCell().GetAttribute("style")), Wait);  // S 8, O 4, D 7: High

        await ActAsync(() => CauseCell().QuerySelector("input")!.ChangeAsync(new ChangeEventArgs { Value = false }));
        Assert.Empty(await EventuallyAsync(() => Api.NetworkLvl2Lvl3ByFmeaIdAsync(fmea.Id), n => n.Count == 0));
    }

    [Fact]
    public async Task Speed_dial_hides_and_shows_the_pc_dc_lines_and_freezes_vertically_and_back()
    {
        var fmea = await Server.NewFmeaAsync("Dial " + Guid.NewGuid());
        await StructureAsync(fmea, net: true);
        var cut = Open(fmea);
        // Counts the level-3 cells whose text holds the prevention control label. The count is 1
        // while the PC and DC lines are shown and 0 otherwise.
        int PcDcEditors() => cut.FindAll(".lvl3-context-menu td").Count(td => td.TextContent.Contains("Current Prevention Control"));

        Assert.Equal(0, PcDcEditors());
        await SpeedDialAsync(cut, "Show PC|DC");
        cut.WaitForAssertion(() => Assert.Equal(1, PcDcEditors()), Wait);
        // The speed dial also stores the choice in the view config, which is read back as
        // PcDcLinesVisible.
        Assert.True((await EventuallyAsync(() => Api.SmartViewConfigByFmeaAsync(fmea.Id), c => c.Single().PcDcLinesVisible)).Single().PcDcLinesVisible);
        await SpeedDialAsync(cut, "Hide PC|DC");
        cut.WaitForAssertion(() => Assert.Equal(0, PcDcEditors()), Wait);

        await SpeedDialAsync(cut, "Freeze vertically");
        cut.WaitForAssertion(() => Assert.Contains("sticky-mode", cut.Find(".smt-container").ClassList), Wait);
        // Freezing also adds the level-2 sticky help cells, and deactivating it calls the sticky
        // column manager's cleanup.
        Assert.NotEmpty(cut.FindAll("td.lvl2-sticky-help"));
        await SpeedDialAsync(cut, "Deactivate Freeze");
        cut.WaitForAssertion(() => Assert.DoesNotContain("sticky-mode", cut.Find(".smt-container").ClassList), Wait);
        JSInterop.VerifyInvoke("stickyColumnManager.cleanup");
    }

    [Fact]
    public async Task Actions_of_a_cause_are_added_as_a_pair_edited_given_a_status_shown_by_the_clipboard_and_deleted()
    {
        var fmea = await Server.NewFmeaAsync("Actions " + Guid.NewGuid());
        var (_, _, _, cause) = await StructureAsync(fmea, net: true);
        var cut = Open(fmea);
        Task<ICollection<ActionDto>> Stored() => Api.FmeaActionByFmeaIdAsync(fmea.Id);

        cut.WaitForElement("i.action-add-button", Wait);
        // One click creates a pair: a preventive and a detection action, each with its
        // ConnectedActionId set. The preventive one belongs to the cause and points at the
        // detection one.
        await ActAsync(() => cut.Find("i.action-add-button").ClickAsync(new MouseEventArgs()));
        var actions = await EventuallyAsync(Stored, s => s.Count == 2 && s.All(a => a.ConnectedActionId != null));
        var preventive = actions.Single(a => a.Type == ActionType.Preventive);
        Assert.Equal((cause.Lvl3FailureCauseId, actions.Single(a => a.Type == ActionType.Detection).Id), (preventive.Level3Id, preventive.ConnectedActionId));
        cut.WaitForElement(".sf-dialog .e-grid tr.e-row", Wait);

        await EditActionCellAsync(cut, ".sf-dialog", 0, "Preventive Action", "Feed sensor");
        await EventuallyAsync(Stored, s => s.Any(a => a.PreventiveAction == "Feed sensor"));
        // Occurrence and detection are edited on row 0 but expected on both actions, so the pair
        // shares its ratings.
        await EditActionCellAsync(cut, ".sf-dialog", 0, "Occurrence", "6");
        await EditActionCellAsync(cut, ".sf-dialog", 0, "Detection", "3");
        Assert.All(await EventuallyAsync(Stored, s => s.All(a => (a.Occurrence, a.Detection) == (6, 3))), a => Assert.Equal((6, 3), (a.Occurrence, a.Detection)));
        await ActAsync(() => ActionCell(cut, ".sf-dialog", 0, "Status").QuerySelector("select")!.ChangeAsync(new ChangeEventArgs { Value = "4" }));
        await EventuallyAsync(Stored, s => s.Any(a => a.Status == 1));
        // OK closes the table. A clipboard-check icon in level 3 then shows that the cause has
        // actions, and clicking it reopens the table.
        await ActAsync(() => cut.FindAll(".sf-dialog button").First(b => b.TextContent.Trim() == "OK").ClickAsync(new MouseEventArgs()));
        cut.WaitForAssertion(() => Assert.NotEmpty(cut.FindAll(".lvl3-context-menu i.bi-clipboard-check")), Wait);

        await ActAsync(() => cut.FindAll(".lvl3-context-menu i.bi-clipboard-check")[0].ParentElement!.ClickAsync(new MouseEventArgs()));
        // The button in the Edit column of row 0 deletes the whole pair, after which the server
        // holds no actions.
        await ActAsync(() => ActionCell(cut, ".sf-dialog", 0, "Edit").QuerySelector("button")!.ClickAsync(new MouseEventArgs()));
        Assert.Empty(await EventuallyAsync(Stored, s => s.Count == 0));
        await ActAsync(() => cut.FindAll(".sf-dialog button").First(b => b.TextContent.Trim() == "OK").ClickAsync(new MouseEventArgs()));
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".sf-dialog")), Wait);

        // Add Action from the cause's level-3 menu creates a pair again and opens the table with
        // both rows.
        await RightClickAsync(cut, () => cut.FindAll(".lvl3-context-menu .e-inplaceeditor").First(e => e.TextContent.Contains("Seal not fed")).Closest("td")!, "Add Action", level3: true);
        Assert.Equal(2, (await EventuallyAsync(Stored, s => s.Count == 2)).Count);
        cut.WaitForAssertion(() => Assert.Equal(2, cut.FindAll(".sf-dialog .e-grid tr.e-row").Count), Wait);
    }

    [Fact]
    public async Task Level_1_headers_leave_out_a_function_type_whose_columns_are_all_deleted()
    {
        var fmea = await Server.NewFmeaAsync("Headers " + Guid.NewGuid());
        // Seeds three ShipToPlant columns before the render, so the page starts with that function
        // type present.
        foreach (var order in new[] { 1000, 2000, 3000 })
        {
            await Api.Lvl1FailureEffectPOSTAsync(new Lvl1FailureEffectDto { FmeaId = fmea.Id, FunctionType = FunctionTypeEnum.ShipToPlant, Order = order, Function = "Ship " + order });
        }
        var cut = Open(fmea);
        foreach (var order in new[] { 1000, 2000, 3000 })
        {
            await RightClickAsync(cut, () => cut.FindAll("td.sqs-lvl1-column").First(td => td.TextContent.Contains("Ship " + order)), "Delete Column");
            // Each deletion is awaited on the page before the next right-click, so the next cell
            // is found in the updated markup.
            cut.WaitForAssertion(() => Assert.DoesNotContain(cut.FindAll("td.sqs-lvl1-column"), td => td.TextContent.Contains("Ship " + order)), Wait);
        }
        var typeHeaders = cut.FindAll("tr").Where(tr => tr.QuerySelector("td.sqs-headlines span") != null).ToList();
        // With the ShipToPlant columns gone, the test expects three type header rows, each made of
        // two cells that span three columns.
        Assert.Equal(3, typeHeaders.Count);
        Assert.All(typeHeaders, tr => Assert.Equal(["3", "3"], tr.QuerySelectorAll("td").Select(td => td.GetAttribute("colspan"))));
    }

    [Fact]
    public async Task A_refused_detection_action_leaves_no_half_pair_and_the_action_table_follows_a_new_cause()
    {
        // UseApi must run before the first render. The refusing client answers 500 to POSTs to
        // /api/FmeaAction whose JSON body contains "type":2, ignoring case, and the predicate
        // reads the body synchronously. The checks use Api, which goes through the fixture's
        // client without refusals.
        UseApi(await Server.RefusingApiAsync(request => request.Method == HttpMethod.Post && request.RequestUri!.AbsolutePath == "/api/FmeaAction"
            && request.Content!.ReadAsStringAsync().Result.Contains("\"type\":2", StringComparison.OrdinalIgnoreCase)));
        var fmea = await Server.NewFmeaAsync("Pairs " + Guid.NewGuid());
        var (step, _, _, cause) = await StructureAsync(fmea, net: true);
        var cut = Open(fmea);
        cut.WaitForElement("i.action-add-button", Wait);
        await ActAsync(() => cut.Find("i.action-add-button").ClickAsync(new MouseEventArgs()));
        // After the refused request, the test expects no action to be stored, so no half of the
        // pair is left behind.
        Assert.Empty(await Api.FmeaActionByFmeaIdAsync(fmea.Id));

        // A second cause on the same step gives the table a cause to switch to; the external list
        // holds one preventive action for each cause.
        var other = await Api.Lvl3FailureCausePOSTAsync(new Lvl3FailureCauseDto { FmeaId = fmea.Id, ProcessFlowItemId = step.Id, Order = 2000, FailureCauseOfTheWorkElement = "Seal torn" });
        var actions = new System.Collections.ObjectModel.ObservableCollection<ActionDto>
        {
            await Api.FmeaActionPOSTAsync(new ActionDto { FmeaId = fmea.Id, Level3Id = cause.Lvl3FailureCauseId, Type = ActionType.Preventive, PreventiveAction = "Feed sensor" }),
            await Api.FmeaActionPOSTAsync(new ActionDto { FmeaId = fmea.Id, Level3Id = other.Lvl3FailureCauseId, Type = ActionType.Preventive, PreventiveAction = "Tear check" }),
        };
        var table = Render<PelreVio.Client.Pages.FMEA.Actions.ActionTable>(p => p.Add(x => x.Lvl3Id, cause.Lvl3FailureCauseId).Add(x => x.FmeaId, fmea.Id)
            .Add(x => x.ExternalActionList, actions).Add(x => x.FmeaList, [fmea]).Add(x => x.Lvl3FailureCauseList, [cause, other]));
        table.WaitForAssertion(() => Assert.Contains("Feed sensor", table.Find(".e-grid tbody").TextContent), Wait);
        // Renders again with only Lvl3Id changed; the grid must then show the other cause's action
        // instead of the first one's.
        table.Render(p => p.Add(x => x.Lvl3Id, other.Lvl3FailureCauseId));
        table.WaitForAssertion(() => Assert.Contains("Tear check", table.Find(".e-grid tbody").TextContent), Wait);
        Assert.DoesNotContain("Feed sensor", table.Find(".e-grid tbody").TextContent);
    }
}
