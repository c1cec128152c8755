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
    private IRenderedComponent<Smart> Open(FmeaDto fmea)
    {
        var cut = Render<Smart>(p => p.Add(x => x.FmeaId, fmea.Id));
        cut.WaitForElement("td.sqs-lvl1-column", Wait);
        return cut;
    }

    private static async Task RightClickAsync(IRenderedComponent<Smart> cut, Func<IElement> cell, string menuItem)
    {
        await ActAsync(() => cell().MouseDownAsync(new MouseEventArgs { Button = 2 }));
        await ActAsync(() => cut.FindAll("button.dropdown-item").First(b => b.TextContent.Trim() == menuItem).ClickAsync(new MouseEventArgs()));
    }

    private static async Task SubmitDialogAsync(IRenderedComponent<Smart> cut, string field, string value)
    {
        await ActAsync(() => cut.Find($".sf-dialog [id$=_{field}]").ChangeAsync(new ChangeEventArgs { Value = value }));
        await ActAsync(() => cut.Find(".sf-dialog form").SubmitAsync());
    }

    [Fact]
    public async Task Level_1_saves_function_effect_and_severity_inline_and_in_the_dialog_and_adds_and_deletes_columns()
    {
        var fmea = await Server.NewFmeaAsync("Lvl1 " + Guid.NewGuid());
        var cut = Open(fmea);
        IElement Cell(int row, int column) => cut.FindAll("tr").Where(r => r.QuerySelector("td.sqs-lvl1-column") != null).ElementAt(row).QuerySelectorAll("td")[column];
        async Task TypeInPlaceAsync(int row, string text)
        {
            await ActAsync(() => Cell(row, 0).QuerySelector(".e-editable-overlay-icon")!.ClickAsync(new MouseEventArgs()));
            await ActAsync(() => Cell(row, 0).QuerySelector("textarea")!.ChangeAsync(new ChangeEventArgs { Value = text }));
            await ActAsync(() => Cell(row, 0).QuerySelector("button[title=Save]")!.ClickAsync(new MouseEventArgs()));
        }
        Task<ICollection<Lvl1FailureEffectDto>> Stored() => Api.Lvl1FailureEffectByFmeaIdAsync(fmea.Id);

        await TypeInPlaceAsync(0, "Holds the part");
        await EventuallyAsync(Stored, s => s.Any(l => l.Function == "Holds the part"));
        await TypeInPlaceAsync(1, "Part falls");
        await ActAsync(() => cut.Find("td.lvl1-context-menu-filter .sf-numeric input").ChangeAsync(new ChangeEventArgs { Value = "8" }));
        var lvl1 = (await EventuallyAsync(Stored, s => s.Any(l => l.Severity == 8 && l.FailureEffects == "Part falls"))).Single();
        Assert.Equal(("Holds the part", FunctionTypeEnum.EndUser), (lvl1.Function, lvl1.FunctionType));

        await ActAsync(() => Cell(0, 0).DoubleClickAsync(new MouseEventArgs()));
        await SubmitDialogAsync(cut, "Function", "Clamps the part");
        await EventuallyAsync(Stored, s => s.Any(l => l.Function == "Clamps the part"));

        await RightClickAsync(cut, () => Cell(0, 0), "Add Column Right");
        Assert.Equal(2, (await EventuallyAsync(Stored, s => s.Count == 2)).Count(l => l.FunctionType == FunctionTypeEnum.EndUser));
        await RightClickAsync(cut, () => Cell(0, 0), "Delete Column");
        Assert.DoesNotContain(await EventuallyAsync(Stored, s => s.Count == 1), l => l.Lvl1FailureEffectId == lvl1.Lvl1FailureEffectId);
    }

    [Fact]
    public async Task Level_2_saves_mode_characteristic_specification_and_sc_inline_and_in_the_dialog_and_adds_and_deletes_lines()
    {
        var fmea = await Server.NewFmeaAsync("Lvl2 " + Guid.NewGuid());
        var cut = Open(fmea);
        IElement Line(int index) => cut.FindAll("tr.lvl2-freeze-observation")[index];
        Task<ICollection<Lvl2FailureModeDto>> Stored() => Api.Lvl2FailureModeByFmeaIdAsync(fmea.Id);

        await ActAsync(() => Line(0).QuerySelectorAll("input.lvl2-context-menu-filter")[0].ChangeAsync(new ChangeEventArgs { Value = "Bore too small" }));
        await EventuallyAsync(Stored, s => s.Count == 1);
        await ActAsync(() => Line(0).QuerySelectorAll("input.lvl2-context-menu-filter")[1].ChangeAsync(new ChangeEventArgs { Value = "Bore diameter" }));
        await ActAsync(() => Line(0).QuerySelectorAll("input.lvl2-context-menu-filter")[2].ChangeAsync(new ChangeEventArgs { Value = "10 +0.1" }));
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
}
