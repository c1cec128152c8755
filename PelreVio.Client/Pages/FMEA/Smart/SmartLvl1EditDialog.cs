/*
 * Shows a modal dialog with a data form bound to one level-1 failure effect record, offering text
 * areas for Function and FailureEffects and an editor for Severity, checked by data-annotation
 * validation. Visibility is two-way: IsVisible feeds the dialog, and both the dialog's own close
 * and a valid submit report the new state through IsVisibleChanged. A valid submit first closes
 * the dialog and notifies the parent, then hands the record list and the edited model to
 * SmartApiHelper's create-or-update call.
 */
#pragma warning disable 1591

namespace PelreVio.Client.Pages.FMEA.Smart
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Security.Claims;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Rendering;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.Extensions.Localization;
    using Syncfusion.Blazor;
    using Syncfusion.Blazor.Buttons;
    using Syncfusion.Blazor.Calendars;
    using Syncfusion.Blazor.Data;
    using Syncfusion.Blazor.DataForm;
    using Syncfusion.Blazor.DropDowns;
    using Syncfusion.Blazor.Grids;
    using Syncfusion.Blazor.Inputs;
    using Syncfusion.Blazor.Lists;
    using Syncfusion.Blazor.Navigations;
    using Syncfusion.Blazor.Popups;
    using Syncfusion.Blazor.SplitButtons;
    using Syncfusion.Blazor.Spinner;
    using Syncfusion.Blazor.TreeGrid;
    using PelreVio.Client;
    using PelreVio.Client.Pages;
    using PelreVio.Client.Services;
    using PelreVio.DTO;
    using PelreVio.DTO.Fmea;

    [Authorize]
    public class SmartLvl1EditDialog : ComponentBase
    {
        [Inject]
        private SmartApiHelper SmartApiHelper { get; set; }

        /// <summary>
        /// The form edits this instance in place, so field changes land on the object the parent
        /// passed in while typing, before any submit.
        /// </summary>
        [Parameter]
        public Lvl1FailureEffectDto Lvl1Model { get; set; }

        /// <summary>
        /// Not read here; it is only passed on with the model to the create-or-update call.
        /// </summary>
        [Parameter]
        public List<Lvl1FailureEffectDto> Lvl1FailureEffectsList { get; set; }

        /// <summary>
        /// Paired with IsVisibleChanged by Blazor's naming rule, so a parent can use two-way
        /// binding on this parameter.
        /// </summary>
        [Parameter]
        public bool IsVisible { get; set; } = false;

        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }

        /// <summary>
        /// Sequence numbers must stay fixed literals per source position so the renderer can diff
        /// frames; the gaps between them are harmless.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddAttribute(1, "Width", "350px");
            builder.AddAttribute(2, "IsModal", true);
            builder.AddAttribute(3, "Visible", IsVisible);
            // Keeps the local flag in step when the dialog closes itself, for example by Escape,
            // and tells the parent through IsVisibleChanged.
            builder.AddAttribute(4, "VisibleChanged", EventCallback.Factory.Create<bool>(this, (bool value) => IsVisibleChanged.InvokeAsync(IsVisible = value)));
            // The dialog body holds the header and content templates and then the buttons block.
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(dialogContent =>
            {
                dialogContent.OpenComponent<DialogTemplates>(6);
                dialogContent.AddAttribute(7, "Header", (RenderFragment)(header => header.AddContent(8, "Edit")));
                dialogContent.AddAttribute(9, "Content", (RenderFragment)(content =>
                {
                    content.OpenComponent<SfDataForm>(10);
                    // FormItem field names below are plain strings and must match property names
                    // on the model exactly.
                    content.AddAttribute(11, "Model", Lvl1Model);
                    // Raised only after the validators pass, so HandleValidSubmit never sees a
                    // model that failed its data annotations.
                    content.AddAttribute(12, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
                    content.AddAttribute(13, "ChildContent", (RenderFragment)(form =>
                    {
                        // DataAnnotationsValidator checks the model's attributes, and
                        // ValidationSummary lists the resulting messages at the top of the form.
                        form.OpenComponent<FormValidator>(14);
                        form.AddAttribute(15, "ChildContent", (RenderFragment)(validator =>
                        {
                            validator.OpenComponent<DataAnnotationsValidator>(16);
                            validator.CloseComponent();
                            validator.OpenComponent<ValidationSummary>(18);
                            validator.CloseComponent();
                        }));
                        form.CloseComponent();

                        form.OpenComponent<FormItems>(20);
                        form.AddAttribute(21, "ChildContent", (RenderFragment)(items =>
                        {
                            items.OpenComponent<FormItem>(22);
                            items.AddAttribute(23, "Field", "Function");
                            items.AddAttribute(24, "EditorType", FormEditorType.TextArea);
                            items.CloseComponent();

                            items.OpenComponent<FormItem>(26);
                            items.AddAttribute(27, "Field", "FailureEffects");
                            items.AddAttribute(28, "EditorType", FormEditorType.TextArea);
                            items.CloseComponent();

                            // No EditorType is given here, so Severity gets the form's default
                            // editor for that property.
                            items.OpenComponent<FormItem>(30);
                            items.AddAttribute(31, "Field", "Severity");
                            items.CloseComponent();
                        }));
                        form.CloseComponent();
                    }));
                    content.CloseComponent();
                }));
                dialogContent.CloseComponent();

                dialogContent.OpenComponent<DialogButtons>(33);
                dialogContent.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Closing happens before the save is awaited, so the dialog is already hidden when the API
        /// call runs; if that call throws, the edits remain on the model object but the dialog
        /// stays closed.
        /// </summary>
        private async Task HandleValidSubmit()
        {
            // Setting the local flag too makes the dialog close on re-render even if the parent
            // does not bind IsVisible.
            IsVisible = false;
            await IsVisibleChanged.InvokeAsync(IsVisible);

            await SmartApiHelper.Lvl1CreateOrUpdateHandler(Lvl1FailureEffectsList, Lvl1Model);
        }
    }
}

#pragma warning restore 1591
