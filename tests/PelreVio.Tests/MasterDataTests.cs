/*
 * Drives the FMEA master data page through bUnit against a running server and checks each edit by
 * reading it back through the API. OpenAsync creates a fresh FMEA for each test and waits until
 * both the header and the scope form have loaded, so no test types into a placeholder.
 * AddEditRefuseEmptyAndDeleteAsync runs the same add, edit, empty-cell and delete round on any one
 * grid. It is given the grid's id and a function that reads that grid's stored column. Sections
 * are found by the number their accordion header starts with, and grids inside a section are used
 * only after Expand has opened it.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.DTO.Fmea;
using MasterDataPage = PelreVio.Client.Pages.FMEA.MasterData.MasterData;

namespace PelreVio.Tests;

/// <summary>Jobs 6 to 8: the sections of the master data page (/fmea/{id}/master-data).</summary>
public class MasterDataTests(ServerFixture server) : PageTest(server)
{
    private async Task<(FmeaDto Fmea, IRenderedComponent<MasterDataPage> Cut)> OpenAsync(string name)
    {
        // A GUID in the name keeps the FMEAs of different tests and runs apart on the shared
        // server.
        var fmea = await Server.NewFmeaAsync(name + " " + Guid.NewGuid());
        var cut = Render<MasterDataPage>(p => p.Add(x => x.FmeaId, fmea.Id));
        // Subject is filled from the created FMEA, so once its value shows, the FMEA has been
        // read.
        cut.WaitForAssertion(() => Assert.Contains(fmea.Subject, cut.Find("#FmeaMasterdata_Subject").GetAttribute("value")), Wait);
        // Until the page has loaded, the scope form shows a placeholder and is disabled.
        cut.WaitForAssertion(() => Assert.False(cut.Find("#FmeaMasterdata_CustomerName").HasAttribute("disabled")), Wait);
        return (fmea, cut);
    }

    /// <summary>
    /// Compares the header text after its leading whitespace is trimmed; Single makes a missing or
    /// doubled section fail the test at once.
    /// </summary>
    private static IElement Section(IRenderedComponent<MasterDataPage> cut, string number) =>
        cut.FindAll(".accordion-item").Single(i => i.QuerySelector(".accordion-header")!.TextContent.TrimStart().StartsWith(number));

    /// <summary>
    /// Clicks the header button to open the section; each test expands a section only once.
    /// </summary>
    private static void Expand(IRenderedComponent<MasterDataPage> cut, string number) =>
        Section(cut, number).QuerySelector(".accordion-button")!.Click();

    /// <summary>
    /// The batch-edit round of one master-data grid: the "+" adds a row and opens its first cell, the
    /// typed text is saved; an emptied required cell is refused; Delete (confirmed) removes the row.
    /// </summary>
    private async Task AddEditRefuseEmptyAndDeleteAsync(IRenderedComponent<MasterDataPage> cut, string gridId, Func<Task<List<string?>>> stored, bool required = true)
    {
        // Eight GUID characters make the text unique, so both the stored list and the cell lookup
        // below can match it exactly.
        var text = "Text " + Guid.NewGuid().ToString()[..8];
        // This is a local function rather than a stored element because a render can replace the
        // input, so the input is looked up again at every step.
        IElement Editor() => cut.Find($"#{gridId} td.e-rowcell input");
        // The add button sits in the element right after the grid; waiting for it covers grids
        // that appear only after their section opens.
        cut.WaitForElement($"#{gridId} + .sf-fab-wrap button", Wait);
        await ActAsync(() => cut.Find($"#{gridId} + .sf-fab-wrap button").ClickAsync(new MouseEventArgs()));
        await ActAsync(() => Editor().InputAsync(new ChangeEventArgs { Value = text }));
        // The focus-out on the cell ends the edit, and the stored check that follows waits for the
        // save it triggers.
        await ActAsync(() => Editor().Closest("td")!.FocusOutAsync(new FocusEventArgs()));
        // The grid starts empty on a fresh FMEA, so after the save the stored column must hold
        // exactly the one typed text.
        Assert.Equal([text], await EventuallyAsync(stored, s => s.SequenceEqual([text])));

        // Waits for the editor to close, so the double-click below opens a new edit instead of
        // landing in the first one.
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll($"#{gridId} td.e-rowcell input")), Wait);
        // The lessons-learned lists pass required as false, which skips the refusal step.
        if (required)
        {
            // A double-click on the cell that shows the saved text reopens it for editing.
            await ActAsync(() => cut.FindAll($"#{gridId} td.e-rowcell").First(td => td.TextContent.Trim() == text).DoubleClickAsync(new MouseEventArgs()));
            await ActAsync(() => Editor().InputAsync(new ChangeEventArgs { Value = "" }));
            await ActAsync(() => Editor().Closest("td")!.FocusOutAsync(new FocusEventArgs()));
            // The refusal shows up as the validation message inside the grid.
            Assert.Contains("This field is required.", cut.Find($"#{gridId}").TextContent);
            // Escape drops the emptied edit, so the row keeps its saved text before it is deleted.
            await ActAsync(() => Editor().KeyDownAsync(new KeyboardEventArgs { Key = "Escape" }));
        }

        await ActAsync(() => cut.Find($"#{gridId} button[title=Delete]").ClickAsync(new MouseEventArgs()));
        // The delete counts as done only once the stored column is empty.
        Assert.Empty(await EventuallyAsync(stored, s => s.Count == 0));
    }

    [Fact]
    public async Task Section_1_saves_each_change_of_the_header_and_the_scope_fields_and_dates()
    {
        var (fmea, cut) = await OpenAsync("Header");

        // Each change is saved on its own; as a user's, the next comes after the save.
        cut.Find("#FmeaMasterdata_Subject").Change("Renamed " + fmea.Id);
        // Each wait reads the FMEA back until the new value is there, so the next change never
        // races the save before it.
        await EventuallyAsync(() => Api.FmeaGETAsync(fmea.Id), f => f.Subject == "Renamed " + fmea.Id);
        cut.Find("#FmeaMasterdata_IdNumber").Change("ID-" + fmea.Id);
        await EventuallyAsync(() => Api.FmeaGETAsync(fmea.Id), f => f.IdNumber == "ID-" + fmea.Id);
        Section(cut, "1.").QuerySelector("select")!.Change("1");  // DFMEA
        // The last read is compared as a whole, so a later save that overwrote an earlier field
        // would fail here.
        var stored = await EventuallyAsync(() => Api.FmeaGETAsync(fmea.Id), f => f.FmeaMode == FmeaModeEnum.DFMEA);
        Assert.Equal(("Renamed " + fmea.Id, "ID-" + fmea.Id, FmeaModeEnum.DFMEA), (stored.Subject, stored.IdNumber, stored.FmeaMode));

        cut.Find("#FmeaMasterdata_CustomerName").Change("Customer A");
        // Scope fields live on the master data record, which is read by FMEA id, not on the FMEA
        // itself.
        await EventuallyAsync(() => Api.MasterDataByFmeaIdAsync(fmea.Id), m => m.CustomerName == "Customer A");
        // The date input takes yyyy-MM-dd text, and the value is stored as midnight of that day: 1
        // March 2025 here.
        Section(cut, "1.").QuerySelector("input[type=date]")!.Change("2025-03-01");
        var masterData = await EventuallyAsync(() => Api.MasterDataByFmeaIdAsync(fmea.Id), m => m.StartDate != null);
        Assert.Equal(("Customer A", new DateTime(2025, 3, 1)), (masterData.CustomerName, masterData.StartDate));
    }

    [Fact]
    public async Task Sections_2_3_4_6_add_edit_refuse_an_empty_required_cell_and_delete()
    {
        var (fmea, cut) = await OpenAsync("Tables");
        // Grid ids are built from the master data id, not from the FMEA id.
        var id = fmea.MasterDataId;
        // All four sections are opened before any grid is used; section 5 has a test of its own.
        foreach (var number in new[] { "2.", "3.", "4.", "6." }) Expand(cut, number);

        // Each call names a grid and the column it writes, for example Requirement for the legal
        // requirements, which is read back by master data id.
        await AddEditRefuseEmptyAndDeleteAsync(cut, $"MDLegalReq_{id}",
            async () => (await Api.MDLegalARegulatoryReqByMasterDataIdAsync(id)).Select(x => x.Requirement).ToList());
        await AddEditRefuseEmptyAndDeleteAsync(cut, $"MDSpecialChar_{id}",
            async () => (await Api.MDSpecialCharacteristicByMasterDataIdAsync(id)).Select(x => x.Name).ToList());
        await AddEditRefuseEmptyAndDeleteAsync(cut, $"MDInterface_{id}",
            async () => (await Api.MDInterfaceGETByMasterDataIdAsync(id)).Select(x => x.ExternalConnection).ToList());
        await AddEditRefuseEmptyAndDeleteAsync(cut, $"MDResource_{id}",
            async () => (await Api.MDResourceByMasterDataIdAsync(id)).Select(x => x.Department).ToList());
    }

    [Fact]
    public async Task Section_5_saves_product_name_and_design_number_and_edits_the_four_lessons_learned_lists()
    {
        var (fmea, cut) = await OpenAsync("Lessons");
        Expand(cut, "5.");
        // A new FMEA has exactly one comparable product once it appears, and that product's id is
        // part of the four lessons-learned grid ids.
        var product = (await EventuallyAsync(() => Api.MDLLComparableProductsGETByMasterDataIdAsync(fmea.MasterDataId), p => p.Count > 0)).Single();
        // The Rework grid appearing shows that the product's part of the section has rendered.
        cut.WaitForElement("#Rework_" + product.Id, Wait);
        // Reads the single product again; Single fails if a second product appears.
        async Task<FmeaMDLLComparableProductsDto> Stored() => (await Api.MDLLComparableProductsGETByMasterDataIdAsync(fmea.MasterDataId)).Single();

        Section(cut, "5.").QuerySelector("#FmeaMasterdata_ProductName")!.Change("Old pump");
        await EventuallyAsync(Stored, p => p.ProductName == "Old pump");
        Section(cut, "5.").QuerySelector("#FmeaMasterdata_PartNumber")!.Change("D-77");
        var stored = await EventuallyAsync(Stored, p => p.PartNumber == "D-77");
        Assert.Equal(("Old pump", "D-77"), (stored.ProductName, stored.PartNumber));

        // Pairs each lessons-learned type with the item column that its grid's first cell fills:
        // failure effect for complaints and warranty cases, failure mode for scrap and rework.
        foreach (var (type, field) in new[]
                 {
                     (LessonsLearnedTypeEnum.CustomerComplaint, (Func<FmeaMDLLComparableProductsItemDto, string?>)(i => i.FailureEffect)),
                     (LessonsLearnedTypeEnum.WarrantyCases, i => i.FailureEffect),
                     (LessonsLearnedTypeEnum.Scrap, i => i.FailureMode),
                     (LessonsLearnedTypeEnum.Rework, i => i.FailureMode),
                 })
        {
            // A grid id joins the enum name and the product id, for example "Scrap_" followed by
            // the id, and required is false, so the empty-cell refusal is not run on these lists.
            await AddEditRefuseEmptyAndDeleteAsync(cut, $"{type}_{product.Id}",
                async () => (await Api.LLComparableProductItemGETByMasterDataIdAsync(fmea.MasterDataId, type)).Select(field).ToList(), required: false);
        }
    }

    [Fact]
    public async Task A_delete_the_server_refuses_brings_the_row_back_with_the_error()
    {
        // Every DELETE through this test's API is refused, while other requests pass, so the page
        // still loads and the row can still be created.
        UseApi(await Server.RefusingApiAsync(request => request.Method == HttpMethod.Delete));
        var (fmea, cut) = await OpenAsync("Refused");
        // The row is created through the API before the section is opened, so the grid shows it on
        // its first load.
        await Api.MDSpecialCharacteristicPOSTAsync(new FmeaMDSpecialCharacteristicDto { MasterDataId = fmea.MasterDataId, Name = "Torque" });
        var gridId = $"MDSpecialChar_{fmea.MasterDataId}";
        Expand(cut, "3.");
        cut.WaitForElement($"#{gridId} tr.e-row", Wait);
        await ActAsync(() => cut.Find($"#{gridId} button[title=Delete]").ClickAsync(new MouseEventArgs()));
        // The refused delete puts the status code into the section's error alert.
        cut.WaitForAssertion(() => Assert.Contains("500", Section(cut, "3.").QuerySelector(".alert-danger")?.TextContent), Wait);
        // The row that vanished on delete must come back once the refusal is known.
        cut.WaitForAssertion(() => Assert.Contains("Torque", cut.Find($"#{gridId}").TextContent), Wait);
    }
}
