/*
 * Tests role administration and role assignment through the role pages and the user pages,
 * checking results through the API and once through a second user's own sign-in. The first two
 * tests follow the normal path: they create and rename a role and set a permission's four level
 * switches, then give a role to a user in a company and remove it. The last two switch to an API
 * that has the server refuse chosen requests. They check that the page shows the status in its
 * error alert while the stored state, or the empty grid, stays as it was.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client;
using PelreVio.Client.Pages.Global.Permissions;
using PelreVio.Client.Pages.Global.User;
using PelreVio.DTO.Global;

namespace PelreVio.Tests;

/// <summary>Jobs 20 and 21: roles (/role) and a user's roles (/user/{id}).</summary>
public class RoleTests(ServerFixture server) : PageTest(server)
{
    [Fact]
    public async Task Roles_are_created_renamed_and_their_permission_switches_stored_and_counted_in_the_category()
    {
        var name = "Role " + Guid.NewGuid();
        var create = Render<RoleCreate>();
        await ActAsync(() => create.Find("form input").ChangeAsync(new ChangeEventArgs { Value = name }));
        // Submitting the create form stores the role, which is then found by its unique name.
        await ActAsync(() => create.Find("form").SubmitAsync());
        var role = (await EventuallyAsync(Api.RoleAllAsync, all => all.Any(r => r.Ident == name))).Single(r => r.Ident == name);

        var index = Render<RoleIndex>();
        // The role list shows the new role.
        index.WaitForAssertion(() => Assert.Contains(name, index.Markup), Wait);

        var permissions = await Api.PermissionAllAsync();
        // Permissions are matched in the tree grid by their ident text, so a lookup works only
        // when that ident occurs once.
        bool Unique(int? id) => permissions.Count(q => q.Ident == permissions.Single(p => p.PermissionId == id).Ident) == 1;
        // Takes the first non-category permission with a parent where both its own ident and its
        // parent's ident are unique, so Row finds a single tree row for each.
        var leaf = permissions.First(p => p.PermissionType != PermissionTypeEnum.Category && p.ParentId != null && Unique(p.PermissionId) && Unique(p.ParentId));
        var category = permissions.Single(p => p.PermissionId == leaf.ParentId);
        var edit = Render<RoleEdit>(p => p.Add(x => x.RoleId, role.RoleId));
        // A permission's row is the tree-grid row whose first cell text equals its ident; Single
        // fails when there is none or more than one.
        IElement Row(PermissionDto permission) => edit.FindAll(".e-treegrid tbody tr").Single(r => r.QuerySelector("td")!.TextContent.Trim() == permission.Ident);
        // Finding the row is the assertion, retried until the tree has rendered.
        edit.WaitForAssertion(() => Row(leaf), Wait);

        // The first form-control input is the role's name, and changing it stores the rename.
        await ActAsync(() => edit.Find("input.form-control").ChangeAsync(new ChangeEventArgs { Value = name + " renamed" }));
        Assert.Equal(name + " renamed", (await EventuallyAsync(() => Api.RoleGETAsync(role.RoleId), r => r.Ident.EndsWith("renamed"))).Ident);

        // The row's four checkboxes are switched on one after another, each with its own change
        // event.
        for (var i = 0; i < 4; i++)
        {
            await ActAsync(() => Row(leaf).QuerySelectorAll("input[type=checkbox]")[i].ChangeAsync(new ChangeEventArgs { Value = true }));
        }
        var all = PermissionLevelEnum.Read | PermissionLevelEnum.Write | PermissionLevelEnum.GrantRead | PermissionLevelEnum.GrantWrite;
        async Task<PermissionLevelEnum> StoredLevel() =>
            (await Api.RolePermissionAllAsync(role.RoleId)).Where(rp => rp.PermissionId == leaf.PermissionId).Aggregate(PermissionLevelEnum.None, (level, rp) => level | rp.Level);
        Assert.Equal(all, await EventuallyAsync(StoredLevel, level => level == all));
        // The category row has one badge per level, and each shows 1 here because the new role has
        // nothing else set.
        Assert.Equal(["1", "1", "1", "1"], Row(category).QuerySelectorAll(".badge").Select(b => b.TextContent.Trim()));

        // Switch 0 is Read, so turning it off leaves Write, GrantRead and GrantWrite.
        await ActAsync(() => Row(leaf).QuerySelectorAll("input[type=checkbox]")[0].ChangeAsync(new ChangeEventArgs { Value = false }));
        // Waits for the first stored change, then requires that exactly Read is gone.
        Assert.Equal(all & ~PermissionLevelEnum.Read, await EventuallyAsync(StoredLevel, level => level != all));
        // The first badge, which counts Read, drops to 0.
        Assert.Equal("0", Row(category).QuerySelector(".badge")!.TextContent.Trim());
    }

    [Fact]
    public async Task A_role_given_to_a_user_in_a_company_brings_its_permissions_and_can_be_deleted()
    {
        var email = $"roles-{Guid.NewGuid():N}@pelrevio.local";
        // A fresh user with a fresh role that grants Read on Smart.
        var user = await Api.UserPOSTAsync(new ApplicationUserDto { Email = email, UserName = email, Password = "Roles!2345" });
        var role = await Api.RolePOSTAsync(new RoleDto { Ident = "Smart reader " + Guid.NewGuid(), Translation = "" });
        await Api.RolePermissionPOSTAsync(new RolePermissionDto { RoleId = role.RoleId, PermissionId = (int)PermissionEnum.Smart, Level = PermissionLevelEnum.Read });

        var cut = Render<UserEdit>(p => p.Add(x => x.UserId, user.Id));
        // A user with no roles shows the empty-grid message.
        cut.WaitForAssertion(() => Assert.Contains("No records to display", cut.Markup), Wait);
        // The click is retried inside WaitForAssertion until the toolbar button exists; it opens
        // the add dialog.
        cut.WaitForAssertion(() => cut.Find(".e-toolbar button").Click(), Wait);
        // Finds a dialog field by its exact label text and takes its select or input.
        IElement Editor(string label) => cut.FindAll(".modal-body .mb-3").Single(g => g.QuerySelector("label")!.TextContent == label).QuerySelector("select, input")!;
        // Waits for the role options to load before one is chosen.
        cut.WaitForAssertion(() => Assert.Contains(role.Ident, Editor("Role").TextContent), Wait);
        await ActAsync(() => Editor("Role").ChangeAsync(new ChangeEventArgs { Value = role.RoleId.ToString() }));
        await ActAsync(() => Editor("Company").ChangeAsync(new ChangeEventArgs { Value = "2" }));
        // The date is entered through an input event in yyyy-MM-dd form.
        await ActAsync(() => Editor("Validity from").InputAsync(new ChangeEventArgs { Value = "2020-01-01" }));
        await ActAsync(() => cut.FindAll(".modal-footer button").Single(b => b.TextContent == "Save").ClickAsync(new MouseEventArgs()));

        var roleUser = (await EventuallyAsync(() => Api.RoleUserByUserIdAsync(user.Id), s => s.Count == 1)).Single();
        // Only the date part of ValidityFrom is compared.
        Assert.Equal((role.RoleId, 2, new DateTime(2020, 1, 1)), (roleUser.RoleId, roleUser.CompanyId, roleUser.ValidityFrom?.Date));
        cut.WaitForAssertion(() => Assert.Contains(role.Ident, cut.Find("tr.e-row").TextContent), Wait);

        // Signs in as the new user over HTTP and asks for that user's highest permissions.
        var client = Server.Factory.CreateClient();
        Assert.True(await ServerFixture.SignInAsync(client, email, "Roles!2345"));
        var smart = (await new SmartAPI(client).MaxPermissionAsync()).Single(p => p.PermissionId == (int)PermissionEnum.Smart);
        // The Read on Smart from the role is held in company 2, the company chosen in the dialog.
        Assert.Equal(PermissionLevelEnum.Read, smart.LevelByCompany![2]);

        // The row's Delete button removes the assignment, and the stored list must then become
        // empty.
        await ActAsync(() => cut.Find("tr.e-row button[title=Delete]").ClickAsync(new MouseEventArgs()));
        Assert.Empty(await EventuallyAsync(() => Api.RoleUserByUserIdAsync(user.Id), s => s.Count == 0));
    }

    [Fact]
    public async Task A_permission_switch_the_server_refuses_keeps_its_stored_state_and_shows_the_error()
    {
        // Only writes to RolePermission are refused; reads still go through, so the page can load.
        UseApi(await Server.RefusingApiAsync(request => request.RequestUri!.AbsolutePath.StartsWith("/api/RolePermission") && request.Method != HttpMethod.Get));
        var role = await Api.RolePOSTAsync(new RoleDto { Ident = "Refused " + Guid.NewGuid(), Translation = "" });
        var permissions = await Api.PermissionAllAsync();
        // Any non-category permission with a unique ident will do, so its row can be found by
        // text.
        var leaf = permissions.First(p => p.PermissionType != PermissionTypeEnum.Category && permissions.Count(q => q.Ident == p.Ident) == 1);
        // Stored before the page opens, so the leaf starts out with Read.
        await Api.RolePermissionPOSTAsync(new RolePermissionDto { RoleId = role.RoleId, PermissionId = leaf.PermissionId, Level = PermissionLevelEnum.Read });
        // Each call renders a new RoleEdit, so the second attempt starts from the stored state
        // rather than from the first page's state.
        IRenderedComponent<RoleEdit> Open()
        {
            var edit = Render<RoleEdit>(p => p.Add(x => x.RoleId, role.RoleId));
            // Retries until the leaf's first switch exists.
            edit.WaitForAssertion(() => Switch(edit, 0), Wait);
            return edit;
        }
        IElement Switch(IRenderedComponent<RoleEdit> edit, int level) =>
            edit.FindAll(".e-treegrid tbody tr").Single(r => r.QuerySelector("td")!.TextContent.Trim() == leaf.Ident).QuerySelectorAll("input[type=checkbox]")[level];

        var edit = Open();
        // Turning Read off is refused; the page must show the 500 and leave the switch checked.
        await ActAsync(() => Switch(edit, 0).ChangeAsync(new ChangeEventArgs { Value = false }));
        edit.WaitForAssertion(() => Assert.Contains("500", edit.Find(".alert-danger").TextContent), Wait);
        Assert.True(Switch(edit, 0).HasAttribute("checked"));

        edit = Open();
        // Turning Write on is refused, and afterwards the store still holds the single Read row.
        await ActAsync(() => Switch(edit, 1).ChangeAsync(new ChangeEventArgs { Value = true }));
        edit.WaitForAssertion(() => Assert.Contains("500", edit.Find(".alert-danger").TextContent), Wait);
        Assert.Equal(PermissionLevelEnum.Read, (await Api.RolePermissionAllAsync(role.RoleId)).Single().Level);
    }

    [Fact]
    public async Task A_user_s_roles_show_a_failed_load_and_never_the_roles_of_the_user_shown_before()
    {
        // The predicate reads this flag on every request, so changing it later changes which
        // requests fail.
        var refuse = false;
        // While the flag is on, requests for a user's roles and for the company list are refused.
        UseApi(await Server.RefusingApiAsync(request => refuse && request.RequestUri!.AbsolutePath is var path && (path.StartsWith("/api/RoleUser/ByUserId") || path == "/api/Company")));
        var user = await Api.UserPOSTAsync(new ApplicationUserDto { Email = $"none-{Guid.NewGuid():N}@pelrevio.local", UserName = "none", Password = "None!2345x" });
        // The admin's roles load while nothing is refused, so this grid has rows.
        var admin = Render<UserRoleIndex>(p => p.Add(x => x.UserId, Server.AdminId));
        admin.WaitForElement("tr.e-row", Wait);

        // From here on, those loads fail.
        refuse = true;
        // A new page for a user with no roles, whose load now fails.
        var cut = Render<UserRoleIndex>(p => p.Add(x => x.UserId, user.Id));
        cut.WaitForAssertion(() => Assert.Contains("500", cut.Find(".alert-danger").TextContent), Wait);
        // After the error the grid stays empty and does not show the rows of the page rendered
        // before it.
        cut.WaitForAssertion(() => Assert.Contains("No records to display", cut.Markup), Wait);
    }
}
