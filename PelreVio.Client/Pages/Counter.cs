/*
 * Renders the counter page at /counter, showing a running count, the architecture of the process
 * the component runs in, and a button that raises the count by one. The button's click callback is
 * bound to this component, so after IncrementCount changes the field, the framework re-renders and
 * the new count appears. The nested attribute class sets the render mode to InteractiveAuto.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace PelreVio.Client.Pages;

[Route("/counter")]
[Counter.InteractiveAutoRenderModeAttribute]
public class Counter : ComponentBase
{
    private int currentCount = 0;

    /// <summary>
    /// The sequence numbers are fixed literals so the renderer can match elements between renders;
    /// they must stay unique and in order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Counter")));
        builder.CloseComponent();
        builder.AddMarkupContent(3, "\r\n\r\n");
        builder.AddMarkupContent(4, "<h1>Counter</h1>\r\n\r\n");

        builder.OpenElement(5, "p");
        builder.AddAttribute(6, "role", "status");
        builder.AddContent(7, "Current count: ");
        builder.AddContent(8, currentCount);
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n");

        builder.OpenElement(10, "p");
        builder.AddContent(11, "Technology: ");
        // This reports the architecture of whichever process is executing the component at the
        // time, so under the auto render mode the text depends on where it currently runs.
        builder.AddContent(12, System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture);
        builder.CloseElement();
        builder.AddMarkupContent(13, "\r\n\r\n");

        builder.OpenElement(14, "button");
        builder.AddAttribute(15, "class", "btn btn-primary");
        // Passing this as the receiver makes the component re-render once IncrementCount returns.
        builder.AddAttribute(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, IncrementCount));
        builder.AddContent(17, "Click me");
        builder.CloseElement();
    }

    private void IncrementCount()
    {
        currentCount++;
    }

    private sealed class InteractiveAutoRenderModeAttribute : RenderModeAttribute
    {
        public override IComponentRenderMode Mode => RenderMode.InteractiveAuto;
    }
}
