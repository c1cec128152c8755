/*
 * Renders a test page with four single-row tables laid side by side, plus a button that toggles a
 * sticky-column mode. Toggling flips IsStickyMode, which changes the button label and adds or
 * drops the sticky-mode class on the wrapper; the embedded stylesheet applies sticky positioning
 * only under that class. Turning the mode on calls the JavaScript stickyColumnManager.initialize
 * and keeps the object reference it returns. Turning it off, or disposing the component, passes
 * that reference back to stickyColumnManager.cleanup and then disposes it. The JavaScript side and
 * the CSS therefore have to stay in step with this flag.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace PelreVio.Client.Pages;

[Route("/teststicky")]
[TestSticky.InteractiveAutoRenderModeAttribute]
public class TestSticky : ComponentBase, IAsyncDisposable
{
    /// <summary>
    /// The four sticky column classes stack through their left offsets: each one sits at the sum of
    /// the widths of the columns before it, taken from the custom properties --first-col-width
    /// through --third-col-width, which this stylesheet reads but never assigns. The z-index falls
    /// from 4 to 1, so when columns overlap during scrolling, earlier columns cover later ones.
    /// </summary>
    private const string StyleMarkup = """
        <style>
            body, html {
                overflow: visible; /* Allow overflow at the root level */
            }

            .smt-container {
                display: flex;
                align-items: flex-end; /* Tabellen am unteren Rand ausrichten */
                flex-wrap: nowrap; /* Verhindert das Umbrechen der Tabellen */
                overflow: visible;
            }

        /*     .sticky-mode table {
                display: inline-flex;
                min-width: 100%;
                border: 1px solid;
            } */

            .sticky-mode table,
            .sticky-mode tbody,
            .sticky-mode tr {
                overflow: visible;
            }

            .sticky-mode {
                overflow: visible;
            }


            .sticky-mode .tables-container {
                /* position: relative; */
            }

            .sticky-mode .sticky-col {
                position: -webkit-sticky; /* For Safari */
                position: sticky;
                left: 0;
                background-color: #fff;
            }

            .sticky-mode .first-col {
                left: 0;
                z-index: 4;
            }

            .sticky-mode .second-col {
                left: var(--first-col-width);
                z-index: 3;
            }

            .sticky-mode .third-col {
                left: calc(var(--first-col-width) + var(--second-col-width));
                z-index: 2;
            }

            .sticky-mode .fourth-col {
                left: calc(var(--first-col-width) + var(--second-col-width) + var(--third-col-width));
                z-index: 1;
            }

            .table-wrapper {
                position: relative;
                overflow: visible;
                /* overflow: visible;
                    overflow-x: scroll;*/
            }
        </style>
        """;

    /// <summary>
    /// Only this table carries the sticky-col classes, so only its first four cells can pin; the
    /// remaining cells and the plain tables scroll normally.
    /// </summary>
    private const string StickyTableMarkup = """
        <table><tr><td class="sticky-col first-col" contenteditable="true"><div>Kurzer Text 1</div></td>
                        <td class="sticky-col second-col" contenteditable="true"><div>Mittellanger Text 2</div></td>
                        <td class="sticky-col third-col" contenteditable="true"><div>Längerer Text 3</div></td>
                        <td class="sticky-col fourth-col" contenteditable="true"><div>Text 4</div></td>
                        <td contenteditable="true"><div>Zufallsdaten 5</div></td>
                        <td contenteditable="true"><div>Zufallsdaten 6</div></td>
                        <td contenteditable="true"><div>Zufallsdaten 7</div></td>
                        <td contenteditable="true"><div>Zufallsdaten 8</div></td>
                        <td contenteditable="true"><div>Zufallsdaten 5</div></td>
                        <td contenteditable="true"><div>Zufallsdaten 6</div></td></tr></table>
        """;

    private const string PlainTableMarkup = """
        <table><tr><td contenteditable="true"><div>Kurzer Text 1</div></td>
                        <td contenteditable="true"><div>Mittellanger Text 2</div></td>
                        <td contenteditable="true"><div>Längerer Text 3</div></td>
                        <td contenteditable="true"><div>Text 4</div></td>
                        <td contenteditable="true"><div>Zufallsdaten 5</div></td>
                        <td contenteditable="true"><div>Zufallsdaten 6</div></td>
                        <td contenteditable="true"><div>Zufallsdaten 7</div></td>
                        <td contenteditable="true"><div>Zufallsdaten 8</div></td></tr></table>
        """;

    [Inject]
    private IJSRuntime JSRuntime { get; set; }

    /// <summary>
    /// Single source for both the button label and the wrapper's class, so the two always change
    /// together on re-render.
    /// </summary>
    private bool IsStickyMode { get; set; } = false;
    /// <summary>
    /// Holds the reference returned by initialize; it is null before the first enable and again
    /// after a disable.
    /// </summary>
    private IJSObjectReference? _handlers;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Test Sticky")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n");
        builder.AddMarkupContent(4, "<h1>Test Sticky</h1>\r\n\r\n");
        // The stylesheet is emitted as raw markup inside the component's output, so its rules
        // affect the whole page while the component is shown.
        builder.AddMarkupContent(5, StyleMarkup + "\r\n\r\n");

        builder.OpenElement(6, "button");
        builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleSticky));
        builder.AddContent(8, IsStickyMode ? "Disable Sticky" : "Enable Sticky");
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n\r\n");

        builder.OpenElement(10, "div");
        // The class string is "smt-container table-wrapper " when off and "smt-container
        // table-wrapper sticky-mode" when on; the sticky rules only match in the second case.
        builder.AddAttribute(11, "class", "smt-container table-wrapper " + (IsStickyMode ? "sticky-mode" : ""));
        // The four tables sit in one flex row with wrapping disabled, so their combined width
        // overflows horizontally instead of breaking onto new lines.
        builder.AddMarkupContent(12, StickyTableMarkup);
        builder.AddMarkupContent(13, PlainTableMarkup);
        builder.AddMarkupContent(14, PlainTableMarkup);
        builder.AddMarkupContent(15, PlainTableMarkup);
        builder.CloseElement();
        builder.AddMarkupContent(16, "\r\n\r\n");
    }

    private async Task ToggleSticky()
    {
        // The flag flips before any await, so the next render shows the new state even though the
        // JavaScript call is still pending.
        IsStickyMode = !IsStickyMode;

        if (IsStickyMode)
        {
            // If initialize throws, the flag is already true while _handlers stays null, so the
            // next click turns the mode off without calling cleanup.
            _handlers = await JSRuntime.InvokeAsync<IJSObjectReference>("stickyColumnManager.initialize");
        }
        else if (_handlers != null)
        {
            // Cleanup needs the live reference, so it must run before the reference is disposed.
            await JSRuntime.InvokeVoidAsync("stickyColumnManager.cleanup", _handlers);
            await _handlers.DisposeAsync();
            // Clearing the field keeps DisposeAsync from cleaning up the same handlers a second
            // time.
            _handlers = null;
        }
    }

    /// <summary>
    /// Called when the component is torn down; it cleans up only if sticky mode was left on,
    /// mirroring the disable branch of ToggleSticky.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        if (_handlers != null)
        {
            await JSRuntime.InvokeVoidAsync("stickyColumnManager.cleanup", _handlers);
            await _handlers.DisposeAsync();
        }
    }

    private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
    }
}
