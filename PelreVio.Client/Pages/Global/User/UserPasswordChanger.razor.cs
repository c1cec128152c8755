/*
 * Renders a password change form for one user from code rather than markup. A Syncfusion data form
 * bound to the User parameter holds two password boxes, a show/hide toggle, a random password
 * button and a submit button. On valid submit, HandleChangePassword checks that both entries
 * match. It then copies the new password into User, sends User through the API, and clears the
 * password again. Errors appear in an alert above the form. The shared showPassword flag is read
 * by each password box on every render.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client.Helper;
using PelreVio.DTO.Global;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DataForm;
using Syncfusion.Blazor.Inputs;

namespace PelreVio.Client.Pages.Global.User;

[Authorize]
[UserPasswordChanger.InteractiveAutoRenderModeAttribute]
public class UserPasswordChanger : ComponentBase
{
    [Parameter]
    public ApplicationUserDto User { get; set; } = default!;

    [Inject]
    private ISmartAPI SmartApi { get; set; } = default!;

    /// <summary>
    /// The new password is kept here and put into User only for its own save, so the user edit
    /// form does not send a half-typed password with its field updates.
    /// </summary>
    private string NewPassword { get; set; } = string.Empty;

    private string ConfirmPassword { get; set; } = string.Empty;

    /// <summary>
    /// Holds the last mismatch or API error message; an empty value means no alert is rendered.
    /// </summary>
    private string errorMessage = string.Empty;

    /// <summary>
    /// Read by both password boxes, so one toggle switches both between plain text and hidden
    /// input.
    /// </summary>
    private bool showPassword = false;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per source position, as the render tree diff expects. The
        // optional alert keeps 2 to 5 whether it renders or not, so later numbers never shift.
        builder.AddMarkupContent(0, "<h3>Change Password</h3>");
        builder.AddMarkupContent(1, "<style>\r\n    .eldavio-pw-button {\r\n        display: inline-block;\r\n        width: 200px;\r\n    }\r\n\r\n    .button-container {\r\n        display: flex;\r\n        gap: 10px;\r\n    }\r\n</style>");

        // The alert appears only while errorMessage is non-empty; a successful save clears it.
        if (errorMessage != string.Empty)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "alert alert-danger");
            builder.OpenElement(4, "h4");
            builder.AddContent(5, errorMessage);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenComponent<SfDataForm>(6);
        builder.AddComponentParameter(7, "ID", "UserChangePassword");
        // Fires only after the DataAnnotationsValidator accepts the User model; the password match
        // check comes afterwards, in HandleChangePassword.
        builder.AddComponentParameter(8, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleChangePassword));
        // The form binds to the User parameter; the password fields bind to this component's own
        // values.
        builder.AddComponentParameter(9, "Model", User);
        builder.AddComponentParameter(10, "ColumnSpacing", "10px");
        builder.AddComponentParameter(11, "ButtonsAlignment", FormButtonsAlignment.Right);
        builder.AddAttribute(12, "ChildContent", (RenderFragment)(form =>
        {
            form.OpenComponent<FormValidator>(13);
            form.AddAttribute(14, "ChildContent", (RenderFragment)(validator =>
            {
                validator.OpenComponent<DataAnnotationsValidator>(15);
                validator.CloseComponent();
                validator.OpenComponent<ValidationSummary>(16);
                validator.CloseComponent();
            }));
            form.CloseComponent();

            form.OpenComponent<FormItems>(17);
            form.AddAttribute(18, "ChildContent", (RenderFragment)(items =>
            {
                // Each call gets its own outer sequence (19 and 20) and opens a region, so the
                // inner numbers 0 to 12 can repeat for both boxes without clashing.
                RenderPasswordItem(items, 19, "Password", "PWC1",
                    () => NewPassword, value => NewPassword = value, () => NewPassword);
                RenderPasswordItem(items, 20, "Confirm Password", "PWC2",
                    () => ConfirmPassword, value => ConfirmPassword = value, () => ConfirmPassword);

                // A third item under the same field carries only the two helper buttons, with no
                // input.
                items.OpenComponent<FormItem>(21);
                items.AddComponentParameter(22, "Field", "Password");
                items.AddAttribute(23, "ChildContent", (RenderFragment)(item =>
                {
                    item.OpenComponent<Template>(24);
                    item.AddAttribute(25, "ChildContent", (RenderFragment)(template =>
                    {
                        template.OpenElement(26, "div");
                        template.AddAttribute(27, "class", "button-container");

                        template.OpenComponent<SfButton>(28);
                        template.AddComponentParameter(29, "CssClass", "eldavio-pw-button");
                        // Type "button" keeps this helper button from acting as a form submit.
                        template.AddComponentParameter(30, "Type", "button");
                        template.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleShowPassword));
                        template.AddAttribute(32, "ChildContent", (RenderFragment)(content =>
                            content.AddContent(33, (showPassword ? "Hide" : "Show") + " Password")));
                        template.CloseComponent();

                        template.OpenComponent<SfButton>(34);
                        template.AddComponentParameter(35, "CssClass", "eldavio-pw-button");
                        template.AddComponentParameter(36, "Type", "button");
                        template.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GenerateRandomPassword));
                        template.AddAttribute(38, "ChildContent", (RenderFragment)(content =>
                            content.AddContent(39, "Generate Random Password")));
                        template.CloseComponent();

                        template.CloseElement();
                    }));
                    item.CloseComponent();
                }));
                items.CloseComponent();
            }));
            form.CloseComponent();

            form.OpenComponent<FormButtons>(40);
            form.AddAttribute(41, "ChildContent", (RenderFragment)(buttons =>
            {
                buttons.OpenComponent<SfButton>(42);
                buttons.AddComponentParameter(43, "IsPrimary", true);
                buttons.AddAttribute(44, "ChildContent", (RenderFragment)(content =>
                    content.AddContent(45, "Change Password")));
                buttons.CloseComponent();
            }));
            form.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Renders one labelled text box inside a FormItem. getValue and setValue connect the box to a
    /// property of this component, and valueExpression names that property for the form's
    /// validation.
    /// </summary>
    private void RenderPasswordItem(RenderTreeBuilder builder, int sequence, string label, string id,
        Func<string> getValue, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<FormItem>(0);
        builder.AddComponentParameter(1, "Field", "Password");
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<Template>(3);
            item.AddAttribute(4, "ChildContent", (RenderFragment)(template =>
            {
                template.AddMarkupContent(5, $"<label class=\"e-form-label\">{label}</label>");
                template.OpenComponent<SfTextBox>(6);
                template.AddComponentParameter(7, "ID", id);
                // Evaluated on each render, so after ToggleShowPassword re-renders the component,
                // the box switches between Text and Password.
                template.AddComponentParameter(8, "Type", showPassword ? InputType.Text : InputType.Password);
                // "new-password" asks the browser not to fill in a saved password.
                template.AddComponentParameter(9, "InputAttributes", new Dictionary<string, object> { { "autocomplete", "new-password" } });
                template.AddComponentParameter(10, "Value", getValue());
                // The callback is created with this component as receiver, so each value change
                // re-renders the component with the new value.
                template.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
                template.AddComponentParameter(12, "ValueExpression", valueExpression);
                template.CloseComponent();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// Example: NewPassword "abc" and ConfirmPassword "abd" set the mismatch message and return,
    /// with no API call and User left unchanged.
    /// </summary>
    private async Task HandleChangePassword()
    {
        if (NewPassword != ConfirmPassword)
        {
            errorMessage = "Passwords do not match.";
            return;
        }

        try
        {
            User.Password = NewPassword;
            await SmartApi.UserPUTAsync(User.Id, User);
            errorMessage = string.Empty;
        }
        catch (Exception ex)
        {

            // The exception message is shown to the user as is.
            errorMessage = ex.Message;
        }
        // Runs after both success and failure, so User.Password ends up null either way. The typed
        // values in the two boxes stay.
        User.Password = null;
    }

    private void ToggleShowPassword()
    {
        showPassword = !showPassword;
    }

    /// <summary>
    /// Copies the generated value into ConfirmPassword as well, so the match check passes without
    /// retyping; Show Password makes the value visible.
    /// </summary>
    private void GenerateRandomPassword()
    {
        NewPassword = RandomPassword.GenerateSecurePassword(12);
        ConfirmPassword = NewPassword;
    }

    /// <summary>
    /// Applied to the component class above, this sets the component's render mode to
    /// InteractiveAuto.
    /// </summary>
    private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
    }
}
