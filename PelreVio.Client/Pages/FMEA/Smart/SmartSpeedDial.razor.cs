/*
 * Renders a floating speed-dial menu in the bottom-right corner by building a Syncfusion
 * SfSpeedDial by hand in BuildRenderTree, followed by a raw style block for its items. A PC|DC
 * show/hide item appears only when a SmartViewConfig is supplied, and a freeze item always
 * appears, with its label following Lvl2StickyModeActive. ItemClicked matches the clicked item's
 * ID against the private constants. The PC|DC item sets the config flag, saves it through
 * SmartApi, then notifies the parent via Lvl3StateChange. The freeze item only raises
 * ToggleSticky, leaving the parent to change the state and pass it back in.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Syncfusion.Blazor.Buttons;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.DTO.Fmea;

namespace PelreVio.Client.Pages.FMEA.Smart
{
    public class SmartSpeedDial : ComponentBase
    {
        /// <summary>
        /// ItemClicked changes this object in place and sends it back with PUT. When it is null, no
        /// PC|DC item is rendered, so ItemClicked never reaches that branch with a null config.
        /// </summary>
        [Parameter] public SmartViewConfigDto SmartViewConfig { get; set; }
        /// <summary>
        /// Raised only after the config PUT completes, so the parent re-renders with the saved
        /// state.
        /// </summary>
        [Parameter] public EventCallback Lvl3StateChange { get; set; }
        [Parameter] public EventCallback ToggleSticky { get; set; }
        /// <summary>
        /// Supplied by the parent and never written here, so the freeze label changes only when the
        /// parent re-renders with a new value after ToggleSticky.
        /// </summary>
        [Parameter] public bool Lvl2StickyModeActive { get; set; }

        [Inject] private ISmartAPI SmartApi { get; set; }

        /// <summary>
        /// Item IDs compared in ItemClicked. Each must equal the ID set on a rendered item, or
        /// clicks on that item do nothing.
        /// </summary>
        private const string HidePCDC = "HidePCDC";
        private const string ShowPCDC = "ShowPCDC";
        private const string ActiveLvl2StickeMode = "ActivateLvl2Sticky";
        private const string DeactivateLvl2StickeMode = "DeactivateLvl2Sticky";

        /// <summary>
        /// Emitted as raw markup after the speed dial on every render. The itemlist and text
        /// classes are the ones ItemTemplate sets, and speed-dial-icon is used in OpenIconCss.
        /// </summary>
        private const string SpeedDialStyle =
            "<style>\r\n" +
            "    .speeddial-default-target {\r\n" +
            "        min-height: 300px;\r\n" +
            "        position: relative;\r\n" +
            "        margin-bottom: 35px;\r\n" +
            "    }\r\n" +
            "\r\n" +
            "    .custom-index {\r\n" +
            "        z-index: 500 !important;\r\n" +
            "    }\r\n" +
            "\r\n" +
            "    .e-speeddial-li .itemlist {\r\n" +
            "        display: inherit;\r\n" +
            "        width: 100%;\r\n" +
            "        border: 1px solid transparent;\r\n" +
            "        align-items: center;\r\n" +
            "        padding: 5px;\r\n" +
            "        border-radius: 500px;\r\n" +
            "        background-color: rgb(245 245 245);\r\n" +
            "        box-shadow: 0 0 4px grey;\r\n" +
            "    }\r\n" +
            "\r\n" +
            "        .e-speeddial-li .itemlist:hover,\r\n" +
            "        .e-speeddial-li.e-speeddial-li-active:not(.e-disabled) .itemlist {\r\n" +
            "            background-color: rgb(224, 224, 224);\r\n" +
            "        }\r\n" +
            "\r\n" +
            "    body[class*=\"dark\"] .e-speeddial-li .itemlist:hover,\r\n" +
            "    body[class*=\"dark\"] .e-speeddial-li.e-speeddial-li-active:not(.e-disabled) .itemlist,\r\n" +
            "    body[class*=\"high\"] .e-speeddial-li .itemlist:hover,\r\n" +
            "    body[class*=\"high\"] .e-speeddial-li.e-speeddial-li-active:not(.e-disabled) .itemlist {\r\n" +
            "        background-color: rgb(117,117,117);\r\n" +
            "    }\r\n" +
            "\r\n" +
            "    .itemlist .text {\r\n" +
            "        padding: 0 5px;\r\n" +
            "    }\r\n" +
            "\r\n" +
            "    /* Icon */\r\n" +
            "\r\n" +
            "    .speed-dial-icon {\r\n" +
            "        font-size: 22px !important\r\n" +
            "    }\r\n" +
            "</style>";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals used once each in this method, so Blazor's diff
            // can match frames across renders. They must stay constant when the code is edited.
            builder.OpenComponent<SfSpeedDial>(0);
            builder.AddComponentParameter(1, "ItemClicked", EventCallback.Factory.Create<SpeedDialItemEventArgs>(this, ItemClicked));
            builder.AddComponentParameter(2, "Target", "#content");
            builder.AddComponentParameter(3, "title", "Menu");
            builder.AddComponentParameter(4, "Position", FabPosition.BottomRight);
            builder.AddComponentParameter(5, "OpenIconCss", "bi bi-list speed-dial-icon");
            builder.AddComponentParameter(6, "CloseIconCss", "bi bi-x-lg");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.OpenComponent<SpeedDialItems>(8);
                contentBuilder.AddAttribute(9, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    if (SmartViewConfig != null)
                    {
                        // Offers the action that reverses the current state: visible lines offer
                        // Hide, hidden lines offer Show. The two branches use different sequence
                        // numbers, so a state change replaces the item rather than updating it.
                        if (SmartViewConfig.PcDcLinesVisible)
                        {
                            itemsBuilder.OpenComponent<SpeedDialItem>(10);
                            itemsBuilder.AddComponentParameter(11, "ID", HidePCDC);
                            itemsBuilder.AddComponentParameter(12, "Text", "Hide PC|DC");
                            itemsBuilder.AddComponentParameter(13, "Title", "Hide PC|DC");
                            itemsBuilder.AddComponentParameter(14, "IconCss", "bi bi-arrows-collapse");
                            itemsBuilder.CloseComponent();
                        }
                        else
                        {
                            itemsBuilder.OpenComponent<SpeedDialItem>(15);
                            itemsBuilder.AddComponentParameter(16, "ID", ShowPCDC);
                            itemsBuilder.AddComponentParameter(17, "Text", "Show PC|DC");
                            itemsBuilder.AddComponentParameter(18, "Title", "Show PC|DC");
                            itemsBuilder.AddComponentParameter(19, "IconCss", "bi bi-arrows-expand");
                            itemsBuilder.CloseComponent();
                        }
                    }

                    // Rendered whatever SmartViewConfig is. Both branches share one icon and
                    // differ only in ID and label.
                    if (Lvl2StickyModeActive)
                    {
                        itemsBuilder.OpenComponent<SpeedDialItem>(20);
                        itemsBuilder.AddComponentParameter(21, "ID", DeactivateLvl2StickeMode);
                        itemsBuilder.AddComponentParameter(22, "Text", "Deactivate Freeze");
                        itemsBuilder.AddComponentParameter(23, "Title", "Deactivate Freeze");
                        itemsBuilder.AddComponentParameter(24, "IconCss", "eldavio-mdi mdi-flip-horizontal");
                        itemsBuilder.CloseComponent();
                    }
                    else
                    {
                        itemsBuilder.OpenComponent<SpeedDialItem>(25);
                        itemsBuilder.AddComponentParameter(26, "ID", ActiveLvl2StickeMode);
                        itemsBuilder.AddComponentParameter(27, "Text", "Freeze vertically");
                        itemsBuilder.AddComponentParameter(28, "Title", "Freeze vertically");
                        itemsBuilder.AddComponentParameter(29, "IconCss", "eldavio-mdi mdi-flip-horizontal");
                        itemsBuilder.CloseComponent();
                    }
                }));
                contentBuilder.CloseComponent();
            }));
            // Renders each item as a rounded pill made of an icon span and a text span, styled by
            // the itemlist rules in SpeedDialStyle.
            builder.AddAttribute(30, "ItemTemplate", (RenderFragment<SpeedDialItem>)(item => templateBuilder =>
            {
                templateBuilder.OpenElement(31, "div");
                templateBuilder.AddAttribute(32, "class", "itemlist");
                templateBuilder.OpenElement(33, "span");
                templateBuilder.AddAttribute(34, "class", item.IconCss);
                templateBuilder.AddAttribute(35, "style", "padding:3px");
                templateBuilder.CloseElement();
                templateBuilder.AddMarkupContent(36, "\r\n            ");
                templateBuilder.OpenElement(37, "span");
                templateBuilder.AddAttribute(38, "class", "text");
                templateBuilder.AddContent(39, item.Text);
                templateBuilder.CloseElement();
                templateBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(40, "\r\n\r\n");
            builder.AddMarkupContent(41, SpeedDialStyle);
        }

        private async Task ItemClicked(SpeedDialItemEventArgs args)
        {
            // Sets the flag from the ID rather than toggling it, so a repeated click on the same
            // item keeps the same value. If the PUT throws, the flag has already changed locally
            // and Lvl3StateChange is not raised.
            if (args.Item.ID == HidePCDC || args.Item.ID == ShowPCDC)
            {
                if (args.Item.ID == HidePCDC)
                {
                    SmartViewConfig.PcDcLinesVisible = false;
                }
                else if (args.Item.ID == ShowPCDC)
                {
                    SmartViewConfig.PcDcLinesVisible = true;
                }

                await SmartApi.SmartViewConfigPUTAsync(SmartViewConfig.SmartViewConfigId, SmartViewConfig);
                await Lvl3StateChange.InvokeAsync();
            }
            if(args.Item.ID == ActiveLvl2StickeMode || args.Item.ID == DeactivateLvl2StickeMode)
            {
                // The returned task is not awaited, so ItemClicked completes without waiting for
                // the parent's handler.
                ToggleSticky.InvokeAsync();
            }
        }
    }
}
