/*
 * Checks navigation: where the home page sends signed-in and signed-out users, sign-in and logout
 * over plain HTTP forms, which menu entries a user's permissions show, and when the FMEA sub-menu
 * appears. The test's own bUnit context renders the menu for the admin. Other users get a separate
 * BunitContext, either with no signed-in user or with an API client that has signed in as them.
 * Links reads the menu as the ordered list of non-empty link texts, and these lists are what the
 * assertions compare.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using PelreVio.Client;
using PelreVio.Client.Components;
using PelreVio.Client.Pages;
using PelreVio.DTO.Global;

namespace PelreVio.Tests;

/// <summary>Jobs 1 and 2: home and sign-in, the menu by permission; and NavMenu2's FMEA sub-menu rule.</summary>
public class NavigationTests(ServerFixture server) : PageTest(server)
{
    /// <summary>
    /// Dropdown toggles only open a menu, so only the items inside them count, and links with no
    /// text are dropped.
    /// </summary>
    private static string[] Links(IRenderedComponent<NavMenu2> menu) =>
        menu.FindAll("a.nav-link:not(.dropdown-toggle), a.dropdown-item").Select(a => a.TextContent.Trim()).Where(t => t.Length > 0).ToArray();

    /// <summary>
    /// Navigates the given context's NavigationManager, so a menu rendered in that context reacts
    /// as it would to a page change.
    /// </summary>
    private static void GoTo(BunitContext context, string uri) => context.Services.GetRequiredService<NavigationManager>().NavigateTo(uri);

    [Fact]
    public async Task Home_sends_users_to_fmea_or_login_and_sign_in_shows_the_name_and_logout_and_refuses_a_wrong_password()
    {
        Render<Home>();
        // With a user signed in, the home page redirects to /fmea.
        Assert.EndsWith("/fmea", Services.GetRequiredService<NavigationManager>().Uri);
        var menu = Render<NavMenu2>();
        Assert.Contains(ServerFixture.AdminEmail, Links(menu));
        Assert.Equal("Account/Logout", menu.Find("form").GetAttribute("action"));
        Assert.Equal("Logout", menu.Find("form button[type=submit]").TextContent.Trim());

        // A second context with the same API and services but with AddAuthorization and no user
        // set, so it renders as signed out.
        using var signedOut = new BunitContext();
        signedOut.Services.AddSingleton(Api);
        GeneralServices.RegisterGeneralSerivces(signedOut.Services);
        signedOut.AddAuthorization();
        // Loose mode answers JS interop calls that nothing has set up with default values instead
        // of failing the render.
        signedOut.JSInterop.Mode = JSRuntimeMode.Loose;
        signedOut.Render<Home>();
        Assert.EndsWith("/Account/Login", signedOut.Services.GetRequiredService<NavigationManager>().Uri);
        Assert.Contains("Login", Links(signedOut.Render<NavMenu2>()));

        // From here the test talks to the server over HTTP, the way the browser's login form
        // would.
        var client = Server.Factory.CreateClient();
        var refused = await ServerFixture.PostFormAsync(client, "/Account/Login", new() { ["Input.Email"] = ServerFixture.AdminEmail, ["Input.Password"] = "wrong" });
        Assert.Contains("Email or password is wrong.", refused);
        // A failed login leaves the client unable to call the API, and the same check is repeated
        // after logout.
        Assert.False(await ServerFixture.CanCallApiAsync(client));
        Assert.True(await ServerFixture.SignInAsync(client, ServerFixture.AdminEmail, ServerFixture.AdminPassword));
        // Logout is posted with a ReturnUrl form field.
        await ServerFixture.PostFormAsync(client, "/Account/Logout", new() { ["ReturnUrl"] = "fmea" });
        Assert.False(await ServerFixture.CanCallApiAsync(client));
    }

    [Fact]
    public async Task Menu_shows_the_entries_and_fmea_pages_the_users_permissions_allow()
    {
        // The FMEA id 12 only fills in the sub-menu links.
        GoTo(this, "/fmea/12/smart");
        var admin = Render<NavMenu2>();
        // Waiting for one entry first gives the permission-dependent entries time to appear before
        // the subset check.
        admin.WaitForAssertion(() => Assert.Contains("Parameter", Links(admin)), Wait);
        Assert.Subset(Links(admin).ToHashSet(), new HashSet<string> { "FMEA", "Actions", "Roles", "User", "Master Data", "Process flow diagram", "FMEA Smart", "AIAG-VDA form", "Defined actions" });

        // The reader gets Read on FmeaManagement and on Smart only, in company 1, through a fresh
        // role.
        var email = $"reader-{Guid.NewGuid():N}@pelrevio.local";
        var user = await Api.UserPOSTAsync(new ApplicationUserDto { Email = email, UserName = email, Password = "Reader!2345" });
        var role = await Api.RolePOSTAsync(new RoleDto { Ident = "Reader " + Guid.NewGuid(), Translation = "" });
        await Api.RolePermissionPOSTAsync(new RolePermissionDto { RoleId = role.RoleId, PermissionId = (int)PermissionEnum.FmeaManagement, Level = PermissionLevelEnum.Read });
        await Api.RolePermissionPOSTAsync(new RolePermissionDto { RoleId = role.RoleId, PermissionId = (int)PermissionEnum.Smart, Level = PermissionLevelEnum.Read });
        await Api.RoleUserPOSTAsync(new RoleUserDto { RoleId = role.RoleId, UserId = user.Id, CompanyId = 1 });
        var client = Server.Factory.CreateClient();
        Assert.True(await ServerFixture.SignInAsync(client, email, "Reader!2345"));

        using var reader = new BunitContext();
        // The reader's context calls the API with the client that signed in as the reader, so the
        // server answers with the reader's permissions.
        Configure(reader, new SmartAPI(client), user.Id, email);
        GoTo(reader, "/fmea/12/smart");
        var menu = reader.Render<NavMenu2>();
        menu.WaitForAssertion(() => Assert.Contains("FMEA Smart", Links(menu)), Wait);
        // The whole ordered list must match, so any extra entry fails the test, and no dropdown
        // item may be left either.
        Assert.Equal(["Home", "FMEA", email, "FMEA Smart", "Ishikawa", "Control Plan", "Dashboard"], Links(menu));
        Assert.Empty(menu.FindAll("a.dropdown-item"));
    }

    [Fact]
    public void Fmea_sub_menu_shows_only_on_fmea_pages_with_a_numeric_id_and_follows_navigation()
    {
        var menu = Render<NavMenu2>();
        // The sub-menu is detected by a link whose href ends in /master-data.
        bool SubMenu() => menu.FindAll("a.nav-link").Any(a => a.GetAttribute("href")?.EndsWith("/master-data") == true);
        menu.WaitForAssertion(() => Assert.Contains("FMEA", Links(menu)), Wait);
        Assert.False(SubMenu());

        // A numeric id in an /fmea/ path makes the sub-menu appear without rendering the component
        // again.
        GoTo(this, "/fmea/7/process-flow");
        menu.WaitForAssertion(() => Assert.True(SubMenu()), Wait);
        // The second nav element holds the sub-menu; its enabled links are relative hrefs built
        // from the id, in this order.
        Assert.Equal(
            ["fmea/7/master-data", "fmea/7/process-flow", "fmea/7/smart", "fmea/7/form", "fmea/7/actions", "fmea/7/parameter"],
            menu.FindAll("nav")[1].QuerySelectorAll("a.nav-link:not(.disabled)").Select(a => a.GetAttribute("href")!));
        // The logout form's ReturnUrl follows the current page and has no leading slash.
        Assert.Equal("fmea/7/process-flow", menu.Find("form input[name=ReturnUrl]").GetAttribute("value"));

        // Paths with no numeric id after /fmea/, including an empty one, hide the sub-menu again;
        // /user/7 has a number but the wrong prefix.
        foreach (var other in new[] { "/fmea/actions", "/fmea/create", "/fmea/", "/user/7" })
        {
            GoTo(this, other);
            menu.WaitForAssertion(() => Assert.False(SubMenu()), Wait);
        }
    }
}
