/*
 * Shows a modal, draggable edit dialog for one level-3 failure cause, whose form is built around
 * Lvl3Model and checked with data-annotation rules before anything is saved. Two fields use
 * dropdowns filled from the Fmea5M and SpecialCharacteristics parameter lists, the long text
 * fields use text areas and the rest use the form's default editors. On a valid submit
 * HandleValidSubmit hides the dialog, tells the parent through IsVisibleChanged, and then hands
 * the edited model and the shared list to SmartApiHelper for saving.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.DataForm;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Popups;
using PelreVio.Client.Helpers;
using PelreVio.Client.Models;
using PelreVio.DTO.Fmea;

namespace PelreVio.Client.Pages.FMEA.Smart
{
    public class SmartLvl3EditDialog : ComponentBase
    {
        #region Parameter
        [Parameter]
        public Lvl3FailureCauseDto Lvl3Model { get; set; }

        [Parameter]
        public List<Lvl3FailureCauseDto> Lvl3FailureCauseList { get; set; }

        [Parameter]
        public List<ParameterDto> Fmea5M { get; set; }

        [Parameter]
        public List<ParameterDto> SpecialCharacteristics { get; set; }

        [Parameter]
        public bool IsVisible { get; set; }

        [Parameter]
        public EventCallback<bool> IsVisibleChanged { get; set; }
        #endregion
        #region Injects
        [Inject]
        private SmartApiHelper SmartApiHelper { get; set; }
        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfDialog>(0);
            builder.AddComponentParameter(1, "Width", "500px");
            builder.AddComponentParameter(2, "IsModal", true);
            builder.AddComponentParameter(3, "AllowDragging", true);
            // Visible follows the IsVisible parameter, so the parent opens the dialog by setting
            // its bound value to true.
            builder.AddComponentParameter(4, "Visible", IsVisible);
            // Keeps the local flag in step when the dialog closes itself, such as on close or
            // escape, and tells the parent's binding through IsVisibleChanged.
            builder.AddComponentParameter(5, "VisibleChanged", EventCallback.Factory.Create<bool>(this, value => IsVisibleChanged.InvokeAsync(IsVisible = value)));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(dialogBuilder =>
            {
                dialogBuilder.OpenComponent<DialogTemplates>(7);
                dialogBuilder.AddAttribute(8, "Header", (RenderFragment)(headerBuilder => headerBuilder.AddContent(9, "Edit")));
                dialogBuilder.AddAttribute(10, "Content", (RenderFragment)(contentBuilder =>
                {
                    contentBuilder.OpenComponent<SfDataForm>(11);
                    // The form edits Lvl3Model directly, and the field lambdas below also read it,
                    // so it must be set whenever this content renders.
                    contentBuilder.AddComponentParameter(12, "Model", Lvl3Model);
                    contentBuilder.AddComponentParameter(13, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, HandleValidSubmit));
                    contentBuilder.AddAttribute(14, "ChildContent", (RenderFragment)(formBuilder =>
                    {
                        // OnValidSubmit fires only when the DataAnnotationsValidator finds no
                        // errors; otherwise the ValidationSummary lists them and nothing is saved.
                        formBuilder.OpenComponent<FormValidator>(15);
                        formBuilder.AddAttribute(16, "ChildContent", (RenderFragment)(validatorBuilder =>
                        {
                            validatorBuilder.OpenComponent<DataAnnotationsValidator>(17);
                            validatorBuilder.CloseComponent();
                            validatorBuilder.OpenComponent<ValidationSummary>(19);
                            validatorBuilder.CloseComponent();
                        }));
                        formBuilder.CloseComponent();

                        formBuilder.OpenComponent<FormItems>(21);
                        formBuilder.AddAttribute(22, "ChildContent", (RenderFragment)(itemsBuilder =>
                        {
                            // Sequence numbers are spaced by how many each helper uses: a dropdown
                            // takes fifteen (sequence to sequence+14), a text area three and a
                            // plain item two, so 23 covers 23–37 and the next item starts at 39
                            // without overlap.
                            AddDropDownItem(itemsBuilder, 23, "ProcessWorkElementsTypeId", "Process Work Element", Fmea5M,
                                Lvl3Model.ProcessWorkElementsTypeId,
                                value => { Lvl3Model.ProcessWorkElementsTypeId = value; },
                                () => Lvl3Model.ProcessWorkElementsTypeId,
                                "Translation");
                            AddTextAreaItem(itemsBuilder, 39, "ProcessWorkElements");
                            AddTextAreaItem(itemsBuilder, 43, "ProcessWorkElementFunction");
                            AddTextAreaItem(itemsBuilder, 47, "FailureCauseOfTheWorkElement");
                            AddTextAreaItem(itemsBuilder, 51, "CurrentPreventionControlOfFC");
                            // Items added with AddItem set no EditorType, so the data form chooses
                            // their editor itself.
                            AddItem(itemsBuilder, 55, "OccurrenceOfTheFC");
                            AddTextAreaItem(itemsBuilder, 58, "CurrentDetectionControlForFcOrFM");
                            AddItem(itemsBuilder, 62, "DetectionOfTheFcFm");
                            AddDropDownItem(itemsBuilder, 65, "SpecialCharacteristicsProcessId", "Special Characteristics (Process)", SpecialCharacteristics,
                                Lvl3Model.SpecialCharacteristicsProcessId,
                                value => { Lvl3Model.SpecialCharacteristicsProcessId = value; },
                                () => Lvl3Model.SpecialCharacteristicsProcessId,
                                "Symbol");
                        }));
                        formBuilder.CloseComponent();
                    }));
                    contentBuilder.CloseComponent();
                }));
                dialogBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private static void AddItem(RenderTreeBuilder builder, int sequence, string field)
        {
            builder.OpenComponent<FormItem>(sequence);
            builder.AddComponentParameter(sequence + 1, "Field", field);
            builder.CloseComponent();
        }

        private static void AddTextAreaItem(RenderTreeBuilder builder, int sequence, string field)
        {
            builder.OpenComponent<FormItem>(sequence);
            builder.AddComponentParameter(sequence + 1, "Field", field);
            builder.AddComponentParameter(sequence + 2, "EditorType", FormEditorType.TextArea);
            builder.CloseComponent();
        }

        /// <summary>
        /// Replaces the form item's default editor with a template holding a hand-written label and
        /// a dropdown of ParameterDto entries, showing the property named by textField and storing
        /// ParameterId as the value. Value, ValueChanged and ValueExpression form a two-way
        /// binding: the callback writes into Lvl3Model, and the expression tells validation which
        /// model field the dropdown belongs to.
        /// </summary>
        private void AddDropDownItem(RenderTreeBuilder builder, int sequence, string field, string label,
            IEnumerable<ParameterDto> dataSource, int? value, Action<int?> valueChanged,
            Expression<Func<int?>> valueExpression, string textField)
        {
            builder.OpenComponent<FormItem>(sequence);
            builder.AddComponentParameter(sequence + 1, "Field", field);
            builder.AddAttribute(sequence + 2, "ChildContent", (RenderFragment)(itemBuilder =>
            {
                itemBuilder.OpenComponent<Syncfusion.Blazor.DataForm.Template>(sequence + 3);
                itemBuilder.AddAttribute(sequence + 4, "ChildContent", (RenderFragment)(templateBuilder =>
                {
                    // The template takes the place of the form's own label, so the label is added
                    // here as markup.
                    templateBuilder.AddMarkupContent(sequence + 5, $"<label class=\"e-form-label\">{label}</label>");
                    templateBuilder.OpenComponent<SfDropDownList<int?, ParameterDto>>(sequence + 6);
                    templateBuilder.AddComponentParameter(sequence + 7, "DataSource", dataSource);
                    templateBuilder.AddComponentParameter(sequence + 8, "Value", value);
                    // Created with this component as receiver, so the dialog re-renders after each
                    // change and the dropdown then gets the updated value.
                    templateBuilder.AddComponentParameter(sequence + 9, "ValueChanged", EventCallback.Factory.Create<int?>(this, valueChanged));
                    templateBuilder.AddComponentParameter(sequence + 10, "ValueExpression", valueExpression);
                    templateBuilder.AddAttribute(sequence + 11, "ChildContent", (RenderFragment)(settingsBuilder =>
                    {
                        settingsBuilder.OpenComponent<DropDownListFieldSettings>(sequence + 12);
                        settingsBuilder.AddComponentParameter(sequence + 13, "Text", textField);
                        settingsBuilder.AddComponentParameter(sequence + 14, "Value", "ParameterId");
                        settingsBuilder.CloseComponent();
                    }));
                    templateBuilder.CloseComponent();
                }));
                itemBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The dialog is hidden and the parent informed before the save is awaited, so the dialog
        /// closes at once while the request is still running.
        /// </summary>
        private async Task HandleValidSubmit()
        {
            IsVisible = false;
            await IsVisibleChanged.InvokeAsync(IsVisible);

            await SmartApiHelper.Lvl3CreateOrUpdateHandler(Lvl3FailureCauseList, Lvl3Model);
        }
    }
}
