/*
 * Renders pages that need no server data on the bUnit context from PageTest: the counter, and two
 * column pages whose button switches a mode class on the container. Loose JS interop records every
 * call, so the tests check the column managers' initialize and cleanup calls by name and count.
 */
using Bunit;
using PelreVio.Client.Pages;

namespace PelreVio.Tests;

/// <summary>Jobs 22 and 23: the pages that keep their state in the page.</summary>
public class SimplePageTests(ServerFixture server) : PageTest(server)
{
    [Fact]
    public void Counter_counts_up_per_click()
    {
        var cut = Render<Counter>();
        cut.Find("button").Click();
        cut.Find("button").Click();
        Assert.Equal("Current count: 2", cut.Find("p[role=status]").TextContent);
    }

    [Fact]
    public async Task TestSticky_toggle_switches_the_columns_to_sticky_and_back_and_leaving_the_page_cleans_up()
    {
        var cut = Render<TestSticky>();
        cut.Find("button").Click();
        Assert.Contains("sticky-mode", cut.Find("div.smt-container").ClassList);
        Assert.Equal("Disable Sticky", cut.Find("button").TextContent);
        cut.Find("button").Click();
        Assert.DoesNotContain("sticky-mode", cut.Find("div.smt-container").ClassList);
        JSInterop.VerifyInvoke("stickyColumnManager.initialize");
        JSInterop.VerifyInvoke("stickyColumnManager.cleanup");
        cut.Find("button").Click();
        // Disposing the rendered components stands for leaving the page. The mode is on again
        // after the third click, and the test expects disposal to add a second cleanup call.
        await DisposeComponentsAsync();
        JSInterop.VerifyInvoke("stickyColumnManager.cleanup", 2);

        var fixedPage = Render<TestSticky2>();
        fixedPage.Find("button").Click();
        Assert.Contains("fixed-mode", fixedPage.Find("div.smt-container").ClassList);
        fixedPage.Find("button").Click();
        Assert.DoesNotContain("fixed-mode", fixedPage.Find("div.smt-container").ClassList);
        Assert.Equal("Enable Fixed", fixedPage.Find("button").TextContent);
        JSInterop.VerifyInvoke("fixedColumnManager.cleanup");
    }
}
