/*
 * Drives the user pages (create, edit and index) as bUnit renders against a live test server, then
 * checks what the server stored through the API client and by signing in. The first test follows
 * one user from a rejected password mismatch, through a generated password and field-by-field
 * edits, to a password change and deletion from the grid. The second covers loading an unknown id,
 * clearing a mismatch error on resubmit, keeping an unconfirmed password out of another field's
 * save, and saving after the user is deleted. Saves and loads finish after the triggering event,
 * so results are polled with EventuallyAsync or WaitForAssertion.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using PelreVio.Client.Pages.Global.User;
using PelreVio.DTO.Global;

namespace PelreVio.Tests;

/// <summary>Job 19: users (/user, /user/create, /user/{id}).</summary>
public class UserTests(ServerFixture server) : PageTest(server)
{
    /// <summary>
    /// Clicks the first button whose trimmed text equals the label; First throws if none matches,
    /// so a renamed button fails the test here.
    /// </summary>
    private static Task ClickAsync<T>(IRenderedComponent<T> cut, string text) where T : IComponent =>
        cut.FindAll("button").First(b => b.TextContent.Trim() == text).ClickAsync(new MouseEventArgs());

    [Fact]
    public async Task Users_are_created_with_a_generated_password_edited_given_a_new_password_and_deleted()
    {
        // A fresh GUID keeps this email from colliding with users left on the shared server by
        // other runs or tests.
        var email = $"user-{Guid.NewGuid():N}@pelrevio.local";
        var create = Render<UserCreate>();
        // The email field is the form's only input without an id (the password fields are PW1 and
        // PW2), so giving it an id breaks this selector.
        await ActAsync(() => create.Find("form input:not([id])").ChangeAsync(new ChangeEventArgs { Value = email }));
        await ActAsync(() => create.Find("#PW1").ChangeAsync(new ChangeEventArgs { Value = "First!2345x" }));
        await ActAsync(() => create.Find("#PW2").ChangeAsync(new ChangeEventArgs { Value = "Other!2345x" }));
        await ActAsync(() => create.Find("form").SubmitAsync());
        Assert.Contains("Passwords do not match.", create.Markup);
        // The mismatch must stop the submit before any POST, so no user with this email may exist
        // yet.
        Assert.DoesNotContain(await Api.UserAllAsync(), u => u.Email == email);

        await ClickAsync(create, "Show Password");
        Assert.Equal("text", create.Find("#PW1").GetAttribute("type"));
        await ClickAsync(create, "Hide Password");
        Assert.Equal("password", create.Find("#PW1").GetAttribute("type"));
        await ClickAsync(create, "Generate Random Password");
        // The generated password is read back from the field and later used to sign in, proving
        // the stored password is the one shown.
        var password = create.Find("#PW1").GetAttribute("value")!;
        Assert.Equal(password, create.Find("#PW2").GetAttribute("value"));
        await ActAsync(() => create.Find("form").SubmitAsync());
        // Polls the list until the email appears; Single then fails if it was created twice.
        var user = (await EventuallyAsync(Api.UserAllAsync, all => all.Any(u => u.Email == email))).Single(u => u.Email == email);
        Assert.True(await ServerFixture.SignInAsync(Server.Factory.CreateClient(), email, password));

        // The form is awaited until the loaded email shows, so edits are not made on an empty
        // form.
        var edit = Render<UserEdit>(p => p.Add(x => x.UserId, user.Id));
        edit.WaitForAssertion(() => Assert.Equal(email, edit.Find("#ApplicationUserForm_Email").GetAttribute("value")), Wait);
        var newEmail = "renamed-" + email;
        await ActAsync(() => edit.Find("#ApplicationUserForm_Email").ChangeAsync(new ChangeEventArgs { Value = newEmail }));
        // Each change is saved on its own; as a user's, the next comes after the save.
        await EventuallyAsync(() => Api.UserGETAsync(user.Id), u => u.Email == newEmail);
        await ActAsync(() => edit.Find("#ApplicationUserForm_ValidityTo").ChangeAsync(new ChangeEventArgs { Value = "2031-12-31" }));
        var stored = await EventuallyAsync(() => Api.UserGETAsync(user.Id), u => u.ValidityTo != null);
        // Only the date part is compared, so any time component on the stored value does not
        // matter.
        Assert.Equal((newEmail, new DateTime(2031, 12, 31)), (stored.Email, stored.ValidityTo?.Date));

        await ActAsync(() => edit.Find("#PWC1").ChangeAsync(new ChangeEventArgs { Value = "Changed!2345" }));
        await ActAsync(() => edit.Find("#PWC2").ChangeAsync(new ChangeEventArgs { Value = "Changed!2345" }));
        await ActAsync(() => edit.Find("#UserChangePassword").SubmitAsync());
        // Signing in with the renamed email and changed password shows that all three saves
        // reached the server.
        Assert.True(await ServerFixture.SignInAsync(Server.Factory.CreateClient(), newEmail, "Changed!2345"));

        var index = Render<UserIndex>();
        index.WaitForAssertion(() => Assert.Contains(newEmail, index.Markup), Wait);
        // Single fails if the email shows in more than one grid row.
        await ActAsync(() => index.FindAll("tr.e-row").Single(r => r.TextContent.Contains(newEmail)).QuerySelector("button[title=Delete]")!.ClickAsync(new MouseEventArgs()));
        Assert.DoesNotContain(await EventuallyAsync(Api.UserAllAsync, all => all.All(u => u.Id != user.Id)), u => u.Id == user.Id);
        index.WaitForAssertion(() => Assert.DoesNotContain(newEmail, index.Markup), Wait);
    }

    [Fact]
    public async Task User_edit_shows_a_failed_load_or_save_clears_an_answered_error_and_sends_no_unconfirmed_password()
    {
        // An unknown id must surface the load failure as a 404 alert and leave the form disabled.
        var missing = Render<UserEdit>(p => p.Add(x => x.UserId, "no-such-user"));
        missing.WaitForAssertion(() => Assert.Contains("404", missing.Find(".alert-danger").TextContent), Wait);
        Assert.True(missing.Find("#ApplicationUserForm_Email").HasAttribute("disabled"));

        var email = $"edit-{Guid.NewGuid():N}@pelrevio.local";
        // The user is created directly through the API, skipping the create page.
        var user = await Api.UserPOSTAsync(new ApplicationUserDto { Email = email, UserName = email, Password = "First!2345x" });
        var edit = Render<UserEdit>(p => p.Add(x => x.UserId, user.Id));
        edit.WaitForAssertion(() => Assert.Equal(email, edit.Find("#ApplicationUserForm_Email").GetAttribute("value")), Wait);
        await ActAsync(() => edit.Find("#PWC1").ChangeAsync(new ChangeEventArgs { Value = "Aaaa!2345x" }));
        await ActAsync(() => edit.Find("#PWC2").ChangeAsync(new ChangeEventArgs { Value = "Bbbb!2345x" }));
        await ActAsync(() => edit.Find("#UserChangePassword").SubmitAsync());
        Assert.Contains("Passwords do not match.", edit.Markup);
        await ActAsync(() => edit.Find("#PWC2").ChangeAsync(new ChangeEventArgs { Value = "Aaaa!2345x" }));
        await ActAsync(() => edit.Find("#UserChangePassword").SubmitAsync());
        // A matching resubmit must remove the earlier mismatch message.
        edit.WaitForAssertion(() => Assert.DoesNotContain("Passwords do not match.", edit.Markup), Wait);

        // A new password typed but not yet confirmed stays out of the save of another field.
        await ActAsync(() => edit.Find("#PWC1").ChangeAsync(new ChangeEventArgs { Value = "Half!2345x" }));
        await ActAsync(() => edit.Find("#ApplicationUserForm_Email").ChangeAsync(new ChangeEventArgs { Value = "x" + email }));
        await EventuallyAsync(() => Api.UserGETAsync(user.Id), u => u.Email == "x" + email);
        // The half-typed password must fail while the last confirmed one still works.
        Assert.False(await ServerFixture.SignInAsync(Server.Factory.CreateClient(), "x" + email, "Half!2345x"));
        Assert.True(await ServerFixture.SignInAsync(Server.Factory.CreateClient(), "x" + email, "Aaaa!2345x"));

        // Deleting the user behind the open page makes the next field save fail with a 404 shown
        // in the alert.
        await Api.UserDELETEAsync(user.Id);
        await ActAsync(() => edit.Find("#ApplicationUserForm_Email").ChangeAsync(new ChangeEventArgs { Value = "y" + email }));
        edit.WaitForAssertion(() => Assert.Contains("404", edit.Find(".alert-danger").TextContent), Wait);
    }
}
