/*
 * Blazor page that creates a user, with its render tree built by hand. It renders a Syncfusion
 * data form bound to User. On a valid submit, HandleCreateUser checks the confirmation, posts the
 * user through ISmartAPI, and on success navigates to the user list; on failure it shows the
 * exception message in an alert. showPassword and ConfirmPassword are component state read during
 * rendering, so button clicks change the text boxes on the re-render that follows.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using PelreVio.Client.Helper;
using PelreVio.DTO.Global;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.DataForm;
using Syncfusion.Blazor.Inputs;

namespace PelreVio.Client.Pages.Global.User;

/// <summary>
/// The page requires an authorized user, and the nested attribute at the end of the class sets its
/// render mode to InteractiveAuto.
/// </summary>
[Authorize]
[Route("/user/create/")]
[InteractiveAutoRenderMode]
public class UserCreate : ComponentBase
{
    [Inject]
    NavigationManager navManager { get; set; }
    [Inject]
    ISmartAPI SmartApi { get; set; }
    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// This is the form's Model. The field lambdas in RenderFormItems read and write its properties
    /// directly.
    /// </summary>
    private ApplicationUserDto User { get; set; } = new();
    /// <summary>
    /// Kept outside User, so it is never posted and is only compared in HandleCreateUser.
    /// </summary>
    private string ConfirmPassword { get; set; } = string.Empty;
    /// <summary>
    /// While non-empty, BuildRenderTree shows the alert. Later messages overwrite it, and nothing
    /// here clears it.
    /// </summary>
    private string errorMessage = string.Empty;
    private bool showPassword = false;
    /// <summary>
    /// Filled by the reference capture in BuildRenderTree after the form renders.
    /// </summary>
    private SfDataForm sfDataForm;

    /// <summary>
    /// Reached only after DataAnnotations validation passes, because it is wired to OnValidSubmit.
    /// </summary>
    private async Task HandleCreateUser()
    {
        if (this.User.Password != ConfirmPassword)
        {
            errorMessage = "Passwords do not match.";
            return;
        }
        try
        {
            await SmartApi.UserPOSTAsync(this.User);
            // Only runs if the POST did not throw.
            BackToList();
        }
        catch (Exception ex)
        {
            errorMessage = ex.Message;
        }
    }

    private void BackToList()
    {
        navManager.NavigateTo("/user/");
    }

    private void ToggleShowPassword()
    {
        this.showPassword = !showPassword;
    }

    /// <summary>
    /// Both fields get the same value, so the match check in HandleCreateUser passes without
    /// retyping.
    /// </summary>
    private void GenerateRandomPassword()
    {
        this.User.Password = RandomPassword.GenerateSecurePassword(12);
        ConfirmPassword = this.User.Password;
    }

    /// <summary>
    /// Sequence numbers are fixed literals so the diff can match frames between renders. The
    /// alert's numbers 2–5 are skipped when it is absent, and the frames after it keep theirs.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0,
            "<style>\n" +
            "    .sqs-pw-button {\n" +
            "        display: inline-block;\n" +
            "        width: 200px;\n" +
            "    }\n" +
            "    .button-container {\n" +
            "        display: flex;\n" +
            "        gap: 10px;\n" +
            "    }\n" +
            "</style>\n");
        builder.AddMarkupContent(1, "<h3>Create New User</h3>");
        if (errorMessage != string.Empty)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "alert alert-danger");
            builder.OpenElement(4, "h4");
            builder.AddContent(5, errorMessage);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "container");
        builder.AddAttribute(8, "style", "max-width: 600px;");

        builder.OpenComponent<SfDataForm>(9);
        builder.AddAttribute(10, "ID", "Create-user");
        // Passing this as receiver makes the component re-render after the handler, which is how a
        // new errorMessage appears.
        builder.AddAttribute(11, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleCreateUser));
        builder.AddAttribute(12, "Model", this.User);
        builder.AddAttribute(13, "ColumnSpacing", "10px");
        builder.AddAttribute(14, "ButtonsAlignment", FormButtonsAlignment.Right);
        builder.AddAttribute(15, "ChildContent", (RenderFragment)RenderFormContent);
        // The capture runs after rendering; during the first BuildRenderTree call sfDataForm is
        // still null.
        builder.AddComponentReferenceCapture(16, form => sfDataForm = (SfDataForm)form);
        builder.CloseComponent();

        builder.OpenComponent<SfButton>(17);
        builder.AddAttribute(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, BackToList));
        builder.AddAttribute(19, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Back To List")));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Places the validator first, then the items, then the submit button, inside the form's
    /// ChildContent.
    /// </summary>
    private void RenderFormContent(RenderTreeBuilder builder)
    {
        // DataAnnotationsValidator checks the annotations on the bound model, and it must pass
        // before OnValidSubmit fires.
        builder.OpenComponent<FormValidator>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(validator =>
        {
            validator.OpenComponent<DataAnnotationsValidator>(0);
            validator.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<FormItems>(2);
        builder.AddAttribute(3, "ChildContent", (RenderFragment)RenderFormItems);
        builder.CloseComponent();

        builder.OpenComponent<FormButtons>(4);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(buttons =>
        {
            buttons.OpenComponent<SfButton>(0);
            buttons.AddAttribute(1, "IsPrimary", true);
            buttons.AddAttribute(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Create")));
            buttons.CloseComponent();
        }));
        builder.CloseComponent();
    }

    private void RenderFormItems(RenderTreeBuilder builder)
    {
        // The indexes 0–4 become region numbers in RenderFormItem. Only Email passes a label, and
        // the other items draw their own label inside the template.
        RenderFormItem(builder, 0, "Email", "Email", content =>
            RenderTextBox(content, "Email", null, null, "new",
                this.User.Email, value => this.User.Email = value, () => this.User.Email));

        // Both password boxes and the button row use Field "Password", although the confirm box
        // writes ConfirmPassword rather than User.Password.
        RenderFormItem(builder, 1, "Password", null, content =>
            RenderTextBox(content, "Password", "PW1", showPassword ? InputType.Text : InputType.Password, "new-password",
                this.User.Password, value => this.User.Password = value, () => this.User.Password));

        RenderFormItem(builder, 2, "Password", null, content =>
            RenderTextBox(content, "Confirm Password", "PW2", showPassword ? InputType.Text : InputType.Password, "new-password",
                ConfirmPassword, value => ConfirmPassword = value, () => ConfirmPassword));

        RenderFormItem(builder, 3, "Password", null, RenderPasswordButtons);

        // Checked, CheckedChanged and CheckedExpression together give the switch two-way binding
        // to ForcePasswordChange.
        RenderFormItem(builder, 4, "ForcePasswordChange", null, content =>
        {
            content.AddMarkupContent(0, "<label class=\"e-form-label\">Force password change at next login</label>");
            content.OpenComponent<SfSwitch<bool>>(1);
            content.AddAttribute(2, "Checked", this.User.ForcePasswordChange);
            content.AddAttribute(3, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => this.User.ForcePasswordChange = value));
            content.AddAttribute(4, "CheckedExpression", (Expression<Func<bool>>)(() => this.User.ForcePasswordChange));
            content.CloseComponent();
        });
    }

    /// <summary>
    /// Type "button" keeps both buttons from submitting the form.
    /// </summary>
    private void RenderPasswordButtons(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "button-container");

        builder.OpenComponent<SfButton>(2);
        builder.AddAttribute(3, "CssClass", "sqs-pw-button");
        builder.AddAttribute(4, "Type", "button");
        builder.AddAttribute(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleShowPassword));
        // The label is read from showPassword at render time, so it flips after each toggle.
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(0, (showPassword ? "Hide" : "Show") + " Password")));
        builder.CloseComponent();

        builder.OpenComponent<SfButton>(7);
        builder.AddAttribute(8, "CssClass", "sqs-pw-button");
        builder.AddAttribute(9, "Type", "button");
        builder.AddAttribute(10, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, GenerateRandomPassword));
        builder.AddAttribute(11, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Generate Random Password")));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// OpenRegion gives each call its own sequence space, so the inner numbers 0–3 can repeat
    /// across items. A null labelText leaves LabelText unset.
    /// </summary>
    private static void RenderFormItem(RenderTreeBuilder builder, int sequence, string field, string? labelText, RenderFragment templateContent)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<FormItem>(0);
        builder.AddAttribute(1, "Field", field);
        if (labelText is not null)
        {
            builder.AddAttribute(2, "LabelText", labelText);
        }
        builder.AddAttribute(3, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<Template>(0);
            item.AddAttribute(1, "ChildContent", templateContent);
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// A null id or type leaves that attribute out, so the text box uses its default.
    /// ValueExpression tells validation which model property the box edits.
    /// </summary>
    private void RenderTextBox(RenderTreeBuilder builder, string label, string? id, InputType? type, string autocomplete,
        string value, Action<string> setValue, Expression<Func<string>> valueExpression)
    {
        builder.AddMarkupContent(0, $"<label class=\"e-form-label\">{label}</label>");
        builder.OpenComponent<SfTextBox>(1);
        if (id is not null)
        {
            builder.AddAttribute(2, "ID", id);
        }
        if (type.HasValue)
        {
            builder.AddAttribute(3, "Type", type.Value);
        }
        // autocomplete is passed through InputAttributes to the rendered input element.
        builder.AddAttribute(4, "InputAttributes", new Dictionary<string, object> { { "autocomplete", autocomplete } });
        builder.AddAttribute(5, "Value", value);
        builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setValue));
        builder.AddAttribute(7, "ValueExpression", valueExpression);
        builder.CloseComponent();
    }

    /// <summary>
    /// Makes the [InteractiveAutoRenderMode] on the class resolve to this nested type, whose Mode
    /// is InteractiveAuto.
    /// </summary>
    private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
    }
}
