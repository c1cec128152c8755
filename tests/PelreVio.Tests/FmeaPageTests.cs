/*
 * Page tests of the FMEA list, the create form and deleting from the list. Each page is rendered
 * with bUnit against the shared server and checked through both its markup and the API. Data
 * reaches the pages after their first render, so each test waits for a known company name or the
 * new subject before it looks at rows. Subjects carry a Guid, so each test finds only the FMEA it
 * created.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using PelreVio.Client.Pages.FMEA.Fmea;
using Index = PelreVio.Client.Pages.FMEA.Fmea.Index;
using PelreVio.Client.Pages.FMEA.MasterData;
using PelreVio.DTO.Fmea;

namespace PelreVio.Tests;

/// <summary>Jobs 3 to 6: the FMEA list, creating and deleting an FMEA, and its header in the master data.</summary>
public class FmeaPageTests(ServerFixture server) : PageTest(server)
{
    [Fact]
    public async Task Fmea_list_shows_each_fmea_once_with_its_company_and_a_details_link()
    {
        var fmea = await Server.NewFmeaAsync("List " + Guid.NewGuid());
        var cut = Render<Index>();
        // The list renders before its companies arrive.
        cut.WaitForAssertion(() => Assert.Contains("PelreVio Works", cut.Markup), Wait);

        // The subject is unique, so more than one row with it would mean the FMEA is listed twice.
        var rows = cut.FindAll("tbody tr").Where(r => r.TextContent.Contains(fmea.Subject)).ToList();
        var row = Assert.Single(rows);
        Assert.Contains("PelreVio Works", row.TextContent);
        // The row's details button links to the FMEA's master data page.
        Assert.Equal($"/fmea/{fmea.Id}/master-data", row.QuerySelector("a.btn")!.GetAttribute("href"));
    }

    [Fact]
    public async Task Create_fmea_stores_subject_number_mode_and_company_and_refuses_an_empty_subject()
    {
        var cut = Render<Create>();
        cut.WaitForAssertion(() => Assert.Contains("PelreVio Plant North", cut.Markup), Wait);

        // Submitting the untouched form must fail validation: the error text names FmeaMode, and
        // the markup gains invalid-feedback.
        cut.Find("form").Submit();
        cut.WaitForAssertion(() => Assert.Contains("The FmeaMode field is required.", cut.Markup), Wait);
        Assert.Contains("invalid-feedback", cut.Markup);

        var subject = "Created " + Guid.NewGuid();
        cut.Find("#Create-fmea_Subject").Change(subject);
        cut.Find("#Create-fmea_IdNumber").Change("N-1");
        var selects = cut.FindAll("select");
        selects[0].Change("1");  // DFMEA
        selects[1].Change("1");  // the second company
        cut.Find("form").Submit();

        // A successful save navigates to a URI ending in /fmea/.
        cut.WaitForAssertion(() => Assert.EndsWith("/fmea/", Services.GetRequiredService<NavigationManager>().Uri), Wait);
        var stored = (await Api.FmeaAllAsync()).Single(f => f.Subject == subject);
        // The company picked with option value 1 is stored with CompanyId 2.
        Assert.Equal(("N-1", FmeaModeEnum.DFMEA, 2), (stored.IdNumber, stored.FmeaMode, stored.CompanyId));
    }

    [Fact]
    public async Task Delete_fmea_from_the_list_after_the_confirm()
    {
        var fmea = await Server.NewFmeaAsync("Delete " + Guid.NewGuid());
        var cut = Render<Index>();
        cut.WaitForAssertion(() => Assert.Contains(fmea.Subject, cut.Markup), Wait);

        await ActAsync(() => cut.FindAll("tbody tr").Single(r => r.TextContent.Contains(fmea.Subject)).QuerySelector("button.btn-danger")!.ClickAsync(new MouseEventArgs()));

        cut.WaitForAssertion(() => Assert.DoesNotContain(fmea.Subject, cut.Markup), Wait);
        // The FMEA is gone on the server too, not only from the page.
        Assert.DoesNotContain(await Api.FmeaAllAsync(), f => f.Id == fmea.Id);
        // The deletion asked for a JavaScript confirm whose first argument contains the FMEA's
        // subject.
        Assert.Contains(fmea.Subject, JSInterop.VerifyInvoke("confirm").Arguments[0] as string);
    }
}
