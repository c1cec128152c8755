/*
 * Shows one user's details in an editable form and saves changes through the API, with parts of
 * the page depending on the viewer's permissions. OnInitializedAsync reads the user-management and
 * password-reset permissions, then loads the user for the route into ApplicationUser, which is the
 * model the form binds to. Submitting the form calls HandleUpdate, which sends that same model
 * back. The permission flags decide which fields are enabled and whether the password changer and
 * role list appear, and a media query callback sets the form's column count for the next render.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client.Services;
using PelreVio.DTO.Global;
using Syncfusion.Blazor;
using Syncfusion.Blazor.DataForm;

namespace PelreVio.Client.Pages.Global.User;

[Authorize]
[Route("/user/{UserId}")]
[UserEdit.InteractiveAutoRenderMode]
public class UserEdit : ComponentBase
{
    /// <summary>
    /// Route value from /user/{UserId}, used for both the load and the save, and passed on to
    /// UserRoleIndex.
    /// </summary>
    [Parameter]
    public string UserId { get; set; }

    /// <summary>
    /// Holds the last load or save failure; any non-empty value is shown in a red alert above the
    /// form.
    /// </summary>
    [Parameter]
    public string ErrorMessage { get; set; }

    [Inject]
    IPermissionService PermissionService { get; set; } = default!;

    [Inject]
    ISmartAPI SmartApi { get; set; }

    /// <summary>
    /// Starts as an empty DTO so the form has a model before the load finishes.
    /// </summary>
    ApplicationUserDto ApplicationUser { get; set; } = new ApplicationUserDto();

    private bool hasWritePermissions = false;
    private bool hasPasswordChangePermissions = false;
    private bool hasRolePermissions = false;

    /// <summary>
    /// SfMediaQuery passes breakpoint names here: "Small" gives one column and every other name
    /// gives two. The callback's receiver is this component, so Blazor re-renders after it runs and
    /// the form picks up the new count.
    /// </summary>
    public void LayoutChangedhandler(string activeBreakpoint)
    {
        if (activeBreakpoint == "Small")
        {
            formColumnCount = 1;
        }
        else if (activeBreakpoint == "Medium")
        {
            formColumnCount = 2;
        }
        else
        {
            formColumnCount = 2;
        }
    }

    protected override async Task OnInitializedAsync()
    {
        try
        {
            hasWritePermissions = await PermissionService.HasPermissionAsync(
                PermissionLevelEnum.Write,
                PermissionEnum.UserManagement
            );
            hasPasswordChangePermissions =
                await PermissionService.HasPermissionAsync(
                    PermissionLevelEnum.Write,
                    PermissionEnum.UserResetPassword
                );
            // Permissions are read before the user is fetched, so a failed fetch clears the
            // permission flags below and the empty default model is only shown, never saved.
            ApplicationUser = await SmartApi.UserGETAsync(UserId);
        }
        catch (Exception ex)
        {
            // Any failure lands in ErrorMessage instead of propagating, so the page still renders
            // and shows the message.
            ErrorMessage = ex.Message;
            // Clearing both flags also hides the password changer and the role list for a user
            // that failed to load.
            hasWritePermissions = hasPasswordChangePermissions = false;
        }
    }

    /// <summary>
    /// Sends the current model for UserId and clears any earlier error on success; on failure it
    /// keeps the API's message, which the re-render after the callback shows.
    /// </summary>
    private async Task HandleUpdate()
    {
        try
        {
            await SmartApi.UserPUTAsync(UserId, ApplicationUser);
            ErrorMessage = string.Empty;
        }
        catch (Exception ex)
        {
            ErrorMessage = ex.Message;
        }
    }

    /// <summary>
    /// Three columns apply only until the first breakpoint arrives, since LayoutChangedhandler
    /// never sets 3.
    /// </summary>
    int formColumnCount = 3;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h2");
        builder.AddContent(1, ApplicationUser?.Email);
        builder.CloseElement();

        if (!string.IsNullOrEmpty(ErrorMessage))
        {
            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "alert alert-danger");
            builder.AddContent(63, ErrorMessage);
            builder.CloseElement();
        }
        builder.AddMarkupContent(2, "\r\n\r\n");

        builder.OpenComponent<SfMediaQuery>(3);
        builder.AddComponentParameter(4, "ActiveBreakpointChanged", EventCallback.Factory.Create<string>(this, LayoutChangedhandler));
        builder.CloseComponent();
        builder.AddMarkupContent(5, "\r\n");

        builder.OpenComponent<SfDataForm>(6);
        builder.AddComponentParameter(7, "ID", "ApplicationUserForm");
        builder.AddComponentParameter(8, "EnableFloatingLabel", true);
        builder.AddComponentParameter(9, "Model", ApplicationUser);
        builder.AddComponentParameter(10, "OnUpdate", EventCallback.Factory.Create<FormUpdateEventArgs>(this, HandleUpdate));
        builder.AddComponentParameter(11, "ColumnCount", formColumnCount);
        builder.AddComponentParameter(12, "ColumnSpacing", "20px");
        builder.AddComponentParameter(13, "FormButtons", new FormButtons());
        builder.AddAttribute(14, "ChildContent", (RenderFragment)(formBuilder =>
        {
            formBuilder.OpenComponent<FormValidator>(15);
            formBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(validatorBuilder =>
            {
                validatorBuilder.OpenComponent<DataAnnotationsValidator>(17);
                validatorBuilder.CloseComponent();
            }));
            formBuilder.CloseComponent();
            formBuilder.AddMarkupContent(18, "\r\n    ");

            formBuilder.OpenComponent<FormItems>(19);
            formBuilder.AddAttribute(20, "ChildContent", (RenderFragment)(itemsBuilder =>
            {
                // UserName and the three history fields are never editable; Email and the validity
                // range need write permission. Each item uses four sequence numbers, so the starts
                // are five apart to leave room for the markup between them: 21–24 for the item, 25
                // for the markup, then 26.
                AddFormItem(itemsBuilder, 21, "UserName", false, "User Name");
                itemsBuilder.AddMarkupContent(25, "\r\n        ");
                AddFormItem(itemsBuilder, 26, "Email", hasWritePermissions, "Email");
                itemsBuilder.AddMarkupContent(30, "\r\n        ");
                AddFormItem(itemsBuilder, 31, "ValidityFrom", hasWritePermissions, "Validity From");
                itemsBuilder.AddMarkupContent(35, "\r\n        ");
                AddFormItem(itemsBuilder, 36, "ValidityTo", hasWritePermissions, "Validity To");
                itemsBuilder.AddMarkupContent(40, "\r\n        ");
                AddFormItem(itemsBuilder, 41, "LastPasswordChange", false, "Last Password Change");
                itemsBuilder.AddMarkupContent(45, "\r\n        ");
                AddFormItem(itemsBuilder, 46, "AccessFailedCount", false, "Access Failed Count");
                itemsBuilder.AddMarkupContent(50, "\r\n        ");
                AddFormItem(itemsBuilder, 51, "LastLoginAttempt", false, "Last Login Attempt");
            }));
            formBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        if (hasPasswordChangePermissions)
        {
            builder.OpenComponent<UserPasswordChanger>(55);
            builder.AddComponentParameter(56, "User", ApplicationUser);
            builder.CloseComponent();
        }

        if (hasWritePermissions)
        {
            builder.OpenElement(57, "div");
            builder.AddAttribute(58, "style", "margin-top:24px;");
            builder.OpenComponent<UserRoleIndex>(59);
            builder.AddComponentParameter(60, "UserId", UserId);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Emits one FormItem using sequence through sequence + 3, so the caller's next sequence must
    /// be at least four higher.
    /// </summary>
    private static void AddFormItem(RenderTreeBuilder builder, int sequence, string field, bool isEnabled, string placeholder)
    {
        builder.OpenComponent<FormItem>(sequence);
        builder.AddComponentParameter(sequence + 1, "Field", field);
        builder.AddComponentParameter(sequence + 2, "IsEnabled", isEnabled);
        builder.AddComponentParameter(sequence + 3, "Placeholder", placeholder);
        builder.CloseComponent();
    }

    /// <summary>
    /// Supplies the InteractiveAuto render mode through the attribute on UserEdit, so the form and
    /// callbacks are interactive.
    /// </summary>
    private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
    }
}
