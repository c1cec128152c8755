/*
 * Renders the level-1 block of a table as six table rows. For each of function, failure effects
 * and severity there is a headline row with one header cell per function type, then a data row
 * with one column per item, in FunctionType-then-Order order. Text edits write into the list item,
 * wait 200 ms, save through SmartApiHelper and then notify the parent through Lvl2StateChange.
 * Severity edits save at once. Double-click opens an edit dialog, and a right mouse press records
 * a selection for a context menu. The same list instance is passed to the helper, the dialog and
 * the menu.
 */
using System.Linq.Expressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.DataForm;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using PelreVio.Client.Models;
using PelreVio.DTO.Fmea;

namespace PelreVio.Client.Pages.FMEA.Smart;

[Authorize]
[SmartLvl1Rows.InteractiveAutoRenderModeAttribute]
public class SmartLvl1Rows : ComponentBase
{
    /// <summary>
    /// Emitted at the start of every render. The .sqs-text-180 class matches the CssClass given to
    /// each in-place editor and turns its text vertical, rotated by 180 degrees and capped at 300px
    /// high. The .sqs-lvl1-column class fixes each data column at 40px wide.
    /// </summary>
    private const string RowsStyle =
        "<style>\n" +
        "    .sqs-text-180 .e-editable-value {\n" +
        "        writing-mode: tb;\n" +
        "        text-orientation: mixed;\n" +
        "        transform: rotate(180deg);\n" +
        "\n" +
        "        max-height: 300px;\n" +
        "        word-wrap: break-word;\n" +
        "    }\n" +
        "\n" +
        "    .sqs-lvl1-column {\n" +
        "        width: 40px;\n" +
        "        min-width:40px;\n" +
        "        min-height: 150px;\n" +
        "        vertical-align: bottom;\n" +
        "    }\n" +
        "</style>\n\n";

    [Parameter]
    public int FmeaId { get; set; }

    [Parameter]
    public List<Lvl1FailureEffectDto> lvl1FailureEffectsList { get; set; }

    [Parameter]
    public EventCallback Lvl2StateChange { get; set; }

    [Parameter]
    public bool HasWritePermissions { get; set; }

    [Inject]
    private SmartApiHelper SmartApiHelper { get; set; }

    [Inject]
    private ISmartAPI SmartApi { get; set; }

    private int lvl1Count => lvl1FailureEffectsList.Count;

    /// <summary>
    /// Gives the colspan of one type's header cell. With two Function items and three of another
    /// type, the headers span 2 and 3 columns.
    /// </summary>
    private int Lvl1CountByType(FunctionTypeEnum type)
    {
        return lvl1FailureEffectsList.Count(l => l.FunctionType == type);
    }

    private bool lvl1EditDialogVisible { get; set; } = false;
    private Lvl1FailureEffectDto lvl1EditDialogModel { get; set; } = new();

    /// <summary>
    /// Passed to the context menu as its Lvl1StateChange. It re-renders this component first, then
    /// forwards the change to the parent.
    /// </summary>
    public async Task StateChanged()
    {
        StateHasChanged();
        await Lvl2StateChange.InvokeAsync();
    }

    /// <summary>
    /// The dialog gets the list item itself, not a copy, and appears on the next render. Its
    /// IsVisibleChanged callback writes the flag back when the visibility changes.
    /// </summary>
    private void ShowEditDialog(Lvl1FailureEffectDto item)
    {
        lvl1EditDialogModel = item;
        lvl1EditDialogVisible = true;
    }


    /// <summary>
    /// Waits 200 ms, then saves the changed item together with the whole list. The parent is
    /// notified only after the save call has completed.
    /// </summary>
    private async Task Lvl1CreateOrUpdateHandlerDelayed(Lvl1FailureEffectDto lvl1)
    {
        await Task.Delay(200);
        await SmartApiHelper.Lvl1CreateOrUpdateHandler(lvl1FailureEffectsList, lvl1);
        await Lvl2StateChange.InvokeAsync();
    }


    /// <summary>
    /// A new object with a fresh timestamp is built on each right press. So pressing the same item
    /// twice still hands the context menu a different parameter value.
    /// </summary>
    public Lvl1RightClickParameter RightClickSelectedLvl1 { get; set; }

    private void OnRightClick(MouseEventArgs e, Lvl1FailureEffectDto lvl1)
    {
        // Cells wire onmousedown for every button, and 2 is the DOM code for the secondary button.
        // Left and middle presses therefore change nothing here.
        if (e.Button == 2) // Rechtsklick
        {
            RightClickSelectedLvl1 = new Lvl1RightClickParameter
            {
                TimeStamp = DateTime.Now,
                Lvl1FailureEffect = lvl1
            };
        }
    }

    /// <summary>
    /// Both RenderTextRow and RenderSeverityRow use this order, so the columns of all data rows
    /// line up under the type headers.
    /// </summary>
    private IEnumerable<Lvl1FailureEffectDto> OrderedLvl1FailureEffects()
    {
        return lvl1FailureEffectsList.OrderBy(l => l.FunctionType).ThenBy(l => l.Order);
    }

    /// <summary>
    /// Each row helper runs inside its own region. This lets the helpers restart their sequence
    /// numbers at 0 without clashing with each other or with the numbers used here.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, RowsStyle);

        builder.OpenRegion(1);
        RenderHeadlineRows(builder, "sm-lightgreen", "1. Function",
            type => SmartExtensions.Lvl1GetTranslationForFunction(type));
        builder.CloseRegion();
        builder.AddMarkupContent(2, "\r\n");

        builder.OpenRegion(3);
        RenderTextRow(builder, lvl1 => lvl1.Function, (lvl1, value) => lvl1.Function = value);
        builder.CloseRegion();
        builder.AddMarkupContent(4, "\r\n");

        builder.OpenRegion(5);
        RenderHeadlineRows(builder, "sm-lightorange", "1. Failure effects [FE]",
            type => SmartExtensions.Lvl1GetTranslationForFailureEffects(type));
        builder.CloseRegion();
        builder.AddMarkupContent(6, "\r\n");

        builder.OpenRegion(7);
        RenderTextRow(builder, lvl1 => lvl1.FailureEffects, (lvl1, value) => lvl1.FailureEffects = value);
        builder.CloseRegion();
        builder.AddMarkupContent(8, "\r\n");

        builder.OpenRegion(9);
        RenderHeadlineRows(builder, "sm-gray", "Severity [S] of FE",
            type => SmartExtensions.Lvl1GetTranslationForSeverity(type));
        builder.CloseRegion();
        builder.AddMarkupContent(10, "\r\n");

        builder.OpenRegion(11);
        RenderSeverityRow(builder);
        builder.CloseRegion();

        // The edit dialog and context menu are built only for users with write rights. Without
        // them, double-click and right press still set state, but nothing shows it.
        if (HasWritePermissions)
        {
            builder.OpenComponent<SmartLvl1EditDialog>(12);
            builder.AddComponentParameter(13, "Lvl1Model", lvl1EditDialogModel);
            builder.AddComponentParameter(14, "Lvl1FailureEffectsList", lvl1FailureEffectsList);
            builder.AddComponentParameter(15, "IsVisible", lvl1EditDialogVisible);
            builder.AddComponentParameter(16, "IsVisibleChanged",
                EventCallback.Factory.Create<bool>(this, visible => lvl1EditDialogVisible = visible));
            builder.CloseComponent();

            builder.OpenComponent<SmartLvl1ContextMenu>(17);
            builder.AddComponentParameter(18, "FmeaId", FmeaId);
            builder.AddComponentParameter(19, "Lvl1FailureEffectsList", lvl1FailureEffectsList);
            builder.AddComponentParameter(20, "Lvl1StateChange", EventCallback.Factory.Create(this, StateChanged));
            builder.AddComponentParameter(21, "RightClickParameter", RightClickSelectedLvl1);
            builder.CloseComponent();
        }
    }

    private void RenderHeadlineRows(RenderTreeBuilder builder, string colorClass, string title,
        Func<FunctionTypeEnum, string> translate)
    {
        var headlineClass = $"sqs-headlines {colorClass}";

        builder.OpenElement(0, "tr");
        builder.OpenElement(1, "td");
        builder.AddAttribute(2, "class", headlineClass);
        // The title cell spans one column per item, so it covers the full width of the data rows
        // below.
        builder.AddAttribute(3, "colspan", lvl1FailureEffectsList.Count);
        builder.AddMarkupContent(4, $"<strong>{title}</strong>");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(5, "\r\n");

        builder.OpenElement(6, "tr");
        // One cell per enum value, in enum order. This matches the column order of
        // OrderedLvl1FailureEffects, which sorts by FunctionType first, so each header spans
        // exactly the data columns of its type. A type with no rows gets no cell, as a browser
        // would draw a cell of colspan 0 as one column.
        foreach (FunctionTypeEnum type in Enum.GetValues(typeof(FunctionTypeEnum)))
        {
            if (Lvl1CountByType(type) == 0) continue;
            builder.OpenElement(7, "td");
            builder.AddAttribute(8, "class", headlineClass);
            builder.AddAttribute(9, "colspan", Lvl1CountByType(type));
            builder.OpenElement(10, "span");
            builder.AddAttribute(11, "style", "font-size: small;");
            builder.OpenElement(12, "strong");
            // The translation is cast to MarkupString, so it is inserted as HTML rather than
            // escaped text.
            builder.AddContent(13, (MarkupString)translate(type));
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void RenderTextRow(RenderTreeBuilder builder, Func<Lvl1FailureEffectDto, string> getValue,
        Action<Lvl1FailureEffectDto, string> setValue)
    {
        builder.OpenElement(0, "tr");
        foreach (var lvl1 in OrderedLvl1FailureEffects())
        {
            builder.OpenElement(1, "td");
            // Fires for any mouse button; OnRightClick filters for the right one.
            builder.AddAttribute(2, "onmousedown",
                EventCallback.Factory.Create<MouseEventArgs>(this, e => OnRightClick(e, lvl1)));
            builder.AddAttribute(3, "ondblclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowEditDialog(lvl1)));
            builder.AddAttribute(4, "class", "sqs-lvl1-column lvl1-context-menu-filter");
            builder.OpenComponent<SmartInPlaceEditorComponent>(5);
            builder.AddComponentParameter(6, "HasWritePermissions", HasWritePermissions);
            builder.AddComponentParameter(7, "CssClass", "sqs-text-180");
            builder.AddComponentParameter(8, "Value", getValue(lvl1));
            // Writes the new text into the item through setValue before saving, so the save sends
            // the edited value.
            builder.AddComponentParameter(9, "ValueChanged", EventCallback.Factory.Create<string>(this, async value =>
            {
                setValue(lvl1, value);
                await Lvl1CreateOrUpdateHandlerDelayed(lvl1);
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void RenderSeverityRow(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "tr");
        foreach (var lvl1 in OrderedLvl1FailureEffects())
        {
            builder.OpenElement(1, "td");
            builder.AddAttribute(2, "onmousedown",
                EventCallback.Factory.Create<MouseEventArgs>(this, e => OnRightClick(e, lvl1)));
            builder.AddAttribute(3, "ondblclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowEditDialog(lvl1)));
            builder.AddAttribute(4, "class", "lvl1-context-menu-filter");
            if (HasWritePermissions)
            {
                // The inline stopPropagation handlers keep clicks and double-clicks inside the
                // numeric box from reaching the cell. Without them, double-clicking the box would
                // also open the edit dialog.
                builder.OpenElement(5, "div");
                builder.AddAttribute(6, "onclick", "event.stopPropagation();");
                builder.AddAttribute(7, "ondblclick", "event.stopPropagation();");
                builder.OpenComponent<SfNumericTextBox<int?>>(8);
                // Severity is limited to 1 through 10. Because the type is int?, the box may also
                // be empty, which gives null.
                builder.AddComponentParameter(9, "Max", 10);
                builder.AddComponentParameter(10, "Min", 1);
                builder.AddComponentParameter(11, "ShowSpinButton", true);
                builder.AddComponentParameter(12, "CssClass", "sqs-numeric sqs-lvl1-numeric");
                builder.AddComponentParameter(13, "Enabled", HasWritePermissions);
                builder.AddComponentParameter(14, "Value", lvl1.Severity);
                // Unlike text edits, this saves at once with no delay and does not invoke
                // Lvl2StateChange.
                builder.AddComponentParameter(15, "ValueChanged", EventCallback.Factory.Create<int?>(this, async value =>
                {
                    lvl1.Severity = value;
                    await SmartApiHelper.Lvl1CreateOrUpdateHandler(lvl1FailureEffectsList, lvl1);
                }));
                // Names the bound property for the numeric box, as the Value/ValueChanged pairing
                // expects when bound by hand.
                builder.AddComponentParameter(16, "ValueExpression", (Expression<Func<int?>>)(() => lvl1.Severity));
                builder.CloseComponent();
                builder.CloseElement();
            }
            else
            {
                // Read-only users see the plain number, and a null severity leaves the cell empty.
                builder.AddContent(17, lvl1.Severity);
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
    }
}
