using System.Diagnostics;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using PelreVio.Client.Models;
using PelreVio.Client.Pages.FMEA.Smart;
using PelreVio.DTO.Fmea;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;

namespace PelreVio.Client.Pages.FMEA.ProcessFlow;

/// <summary>
/// Renders two context menus and a confirmation dialog. Add and delete actions act on the item held
/// in RightClickParameter.
/// </summary>
[Authorize]
public class ProcessFlowContextMenu : ComponentBase
{
    private bool showConfirmDialog;
    private ProcessFlowItemDto? itemToDelete;

    // Context menu IDs
    private const string IdLineAddAbove       = "lineAddAbove";
    private const string IdLineAddBelow       = "lineAddBelow";
    private const string IdLineDelete         = "lineDelete";
    private const string IDSingleStepAddLeft  = "singleStepAddLeft";
    private const string IDSingleStepAddRight = "singleStepAddRight";
    private const string IDSingleStepDelete   = "singleStepDelete";

    [Inject]
    private ProcessFlowApiHelper ProcessFlowApiHelper { get; set; } = default!;
    [Inject]
    private SmartApiHelper SmartApiHelper { get; set; } = default!;


    [Parameter]
    public int FmeaId { get; set; }

    [Parameter]
    public ProcessFlowRightClickParameter RightClickParameter
    {
        get; set;
    }

    [Parameter]
    public List<ProcessFlowItemDto> ProcessFlowItemList { get; set; }

    [Parameter]
    public EventCallback StateChange { get; set; }

    /// <summary>
    /// Renders the context menus for process lines and single steps and the delete confirmation dialog.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<link rel=\"stylesheet\" href=\"eldavio-icons.css\">\r\n\r\n");

        // Context menu for process lines
        builder.OpenComponent<SfContextMenu<MenuItem>>(1);
        // Both menus share this target. The Filter class of the clicked element decides whether
        // the process-line menu or the single-step menu opens.
        builder.AddComponentParameter(2, "Target", ".pf-context-menu");
        builder.AddComponentParameter(3, "Filter", ".pf-cu-process");
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(menuBuilder =>
        {
            menuBuilder.OpenComponent<MenuItems>(5);
            menuBuilder.AddAttribute(6, "ChildContent", (RenderFragment)(itemsBuilder =>
            {
                AddMenuItem(itemsBuilder, 7, IdLineAddAbove, "Add Process above", "eldavio-line-add-above");
                AddMenuItem(itemsBuilder, 8, IdLineAddBelow, "Add Process below", "eldavio-line-add-below");
                AddMenuItem(itemsBuilder, 9, IdLineDelete, "Delete Process line", "eldavio-line-delete");
            }));
            menuBuilder.CloseComponent();

            menuBuilder.OpenComponent<MenuEvents<MenuItem>>(10);
            menuBuilder.AddComponentParameter(11, "ItemSelected",
                EventCallback.Factory.Create<MenuEventArgs<MenuItem>>(this, OnMenuSelection));
            menuBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        // Context menu for single steps
        builder.OpenComponent<SfContextMenu<MenuItem>>(12);
        builder.AddComponentParameter(13, "Target", ".pf-context-menu");
        builder.AddComponentParameter(14, "Filter", ".pf-cu-singleStep");
        builder.AddAttribute(15, "ChildContent", (RenderFragment)(menuBuilder =>
        {
            menuBuilder.OpenComponent<MenuItems>(16);
            menuBuilder.AddAttribute(17, "ChildContent", (RenderFragment)(itemsBuilder =>
            {
                AddMenuItem(itemsBuilder, 18, IDSingleStepAddLeft, "Add Single Step to the left", "eldavio-col-add-left");
                AddMenuItem(itemsBuilder, 19, IDSingleStepAddRight, "Add Single Step to the right", "eldavio-col-add-right");
                AddMenuItem(itemsBuilder, 20, IDSingleStepDelete, "Delete Single Step", "eldavio-col-delete");
            }));
            menuBuilder.CloseComponent();

            menuBuilder.OpenComponent<MenuEvents<MenuItem>>(21);
            menuBuilder.AddComponentParameter(22, "ItemSelected",
                EventCallback.Factory.Create<MenuEventArgs<MenuItem>>(this, OnMenuSelection));
            // Only the single-step menu registers OnOpen, so the staleness check runs only when it
            // opens.
            menuBuilder.AddComponentParameter(23, "OnOpen",
                EventCallback.Factory.Create<BeforeOpenCloseMenuEventArgs<MenuItem>>(this, OnOpen));
            menuBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        // Delete confirmation dialog
        builder.OpenComponent<SfDialog>(24);
        builder.AddComponentParameter(25, "Width", "400px");
        builder.AddComponentParameter(26, "Header", "Confirm Deletion");
        builder.AddComponentParameter(27, "ShowCloseIcon", true);
        // The dialog is shown or hidden only through this flag, which ConfirmDelete sets and the
        // Yes and No handlers clear.
        builder.AddComponentParameter(28, "Visible", showConfirmDialog);
        // Keeps the flag in step with the dialog when it closes through the close icon, so the
        // next delete request can show it again.
        builder.AddComponentParameter(29, "VisibleChanged",
            EventCallback.Factory.Create<bool>(this, (bool value) => { showConfirmDialog = value; }));
        builder.AddAttribute(30, "ChildContent", (RenderFragment)(dialogBuilder =>
        {
            dialogBuilder.OpenComponent<DialogTemplates>(31);
            dialogBuilder.AddAttribute(32, "Content", (RenderFragment)(contentBuilder =>
            {
                contentBuilder.AddMarkupContent(33, "<p>Are you sure you want to delete this item?</p>");
            }));
            dialogBuilder.AddAttribute(34, "FooterTemplate", (RenderFragment)(footerBuilder =>
            {
                footerBuilder.OpenComponent<SfButton>(35);
                footerBuilder.AddComponentParameter(36, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, OnConfirmDelete));
                footerBuilder.AddComponentParameter(37, "CssClass", "e-primary");
                footerBuilder.AddAttribute(38, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(39, "Yes");
                }));
                footerBuilder.CloseComponent();

                footerBuilder.OpenComponent<SfButton>(40);
                footerBuilder.AddComponentParameter(41, "OnClick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelDelete));
                footerBuilder.AddAttribute(42, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(43, "No");
                }));
                footerBuilder.CloseComponent();
            }));
            dialogBuilder.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Adds a single context menu item with the given id, text and icon.
    /// </summary>
    private static void AddMenuItem(RenderTreeBuilder builder, int sequence, string id, string text, string iconCss)
    {
        // The region gives each menu item its own sequence scope, so the fixed numbers 0 to 3
        // inside it do not clash between the three calls.
        builder.OpenRegion(sequence);
        builder.OpenComponent<MenuItem>(0);
        builder.AddComponentParameter(1, "Id", id);
        builder.AddComponentParameter(2, "Text", text);
        builder.AddComponentParameter(3, "IconCss", iconCss);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Discards the right click parameter when the timestamp
    /// saved upon the right click is older than 500 milliseconds.
    /// </summary>    
    private void OnOpen(BeforeOpenCloseMenuEventArgs<MenuItem> args)
    {
        if (RightClickParameter != null)
        {
            // The right-click handler stamps the parameter. A menu opened more than 500 ms after
            // that stamp treats the parameter as stale and clears it, so a later selection does
            // nothing.
            if ((DateTime.Now - RightClickParameter.TimeStamp).TotalMilliseconds > 500)
            {
                RightClickParameter = null;
            }
        }
    }

    /// <summary>
    /// Handles the selection of context menu items and triggers appropriate actions
    /// </summary>
    /// <param name="args">The menu event arguments containing the selected item</param>
    private async Task OnMenuSelection(MenuEventArgs<MenuItem> args)
    {
        MenuItem item = args.Item;

        // A cleared or missing right-click parameter makes every menu choice a no-op.
        if (RightClickParameter != null)
        {
            switch (item.Id)
            {
                case IdLineAddAbove:
                    await AddNewProcess(RightClickParameter.Process, Direction.Above);
                    break;
                case IdLineAddBelow:
                    await AddNewProcess(RightClickParameter.Process, Direction.Below);
                    break;
                case IdLineDelete:
                    await ConfirmDelete(RightClickParameter.Process);
                    break;
                case IDSingleStepAddLeft:
                    await AddNewSingleStep(RightClickParameter.SingleStep, Direction.Left);
                    break;
                case IDSingleStepAddRight:
                    await AddNewSingleStep(RightClickParameter.SingleStep, Direction.Right);
                    break;
                case IDSingleStepDelete:
                    await ConfirmDelete(RightClickParameter.SingleStep);
                    break;
            }
        }
    }

    /// <summary>
    /// Deletes the item through the API helper, passing the local list, then raises StateChange.
    /// </summary>
    private async Task DeleteProcessflow(ProcessFlowItemDto? item)
    {

        // Preconditions
        if (item is null || item.Id == 0)
        {
            return;
        }

        // Postconditions
        await this.ProcessFlowApiHelper.DeleteExistingItem(item, ProcessFlowItemList);
        await StateChange.InvokeAsync();
    }

    /// <summary>
    /// Calculates the new order value based on existing orders and provided new one.
    /// 
    /// </summary>
    /// <param name="order1">two different processFlowItems order</param>
    /// <param name="order2">two different processFlowItems order</param>
    /// <returns>newly calculated order</returns>
    public static int CalculateNewOrder(int order1, int order2)
        => (order1 + order2) / 2;

    /// <summary>
    /// The order midway between two neighbouring orders. Orders one apart leave no order between
    /// them, so the items from the upper order on first move up by 10000, on the server as well.
    /// </summary>
    private async Task<int> NewOrderBetween(IEnumerable<ProcessFlowItemDto> items, int lowerOrder, int upperOrder)
    {
        if (upperOrder - lowerOrder < 2)
        {
            foreach (var item in items.Where(i => i.Order >= upperOrder).ToList())
            {
                item.Order += ProcessFlow.SortOrderStep;
                // The blank slot at the end is not stored yet.
                if (item.Id != 0) await ProcessFlowApiHelper.UpdateExistingItem(item);
            }
            upperOrder += ProcessFlow.SortOrderStep;
        }
        return CalculateNewOrder(lowerOrder, upperOrder);
    }

    /// <summary>
    /// Adds a new single step to the left or right of the specified single step
    /// </summary>
    /// <param name="singleStep">The reference single step</param>
    /// <param name="direction">Whether to add to the left or to the right</param>
    private async Task AddNewSingleStep(ProcessFlowItemDto singleStep, Direction direction)
    {
        // Preconditions
        if (singleStep is null || singleStep.ParentId is null ||
            ProcessFlowItemList is null)
        {
            return;
        }
        // Stays 0 if the direction is neither Left nor Right.
        int newOrder = 0;
        if (direction == Direction.Left)
        {
            // Only steps under the same parent count as neighbours, so the order is placed between
            // siblings of this process line.
            ProcessFlowItemDto? previusItem = ProcessFlowItemList?
            .Where(i => i.ParentId == singleStep.ParentId && i.Order < singleStep.Order)
            .OrderByDescending(i => i.Order)
            .FirstOrDefault();
            // With no earlier sibling, 0 is the lower bound, so a first step at order 100 gets a
            // new step at 50.
            int previusOrder = previusItem is null ? 0 : previusItem!.Order;

            newOrder = await NewOrderBetween(ProcessFlowItemList.Where(i => i.ParentId == singleStep.ParentId), previusOrder, singleStep!.Order);
        }
        else if (direction == Direction.Right)
        {
            ProcessFlowItemDto? nextItem = ProcessFlowItemList?
                .Where(i => i.ParentId == singleStep.ParentId && i.Order > singleStep.Order)
                .OrderBy(i => i.Order)
                .FirstOrDefault();
            // With no later sibling, a gap of 10000 is assumed, so a last step at 100 gets a new
            // step at 5100.
            int nextOrder = nextItem is null ? singleStep.Order + ProcessFlow.SortOrderStep : nextItem!.Order;

            newOrder = await NewOrderBetween(ProcessFlowItemList.Where(i => i.ParentId == singleStep.ParentId), singleStep!.Order, nextOrder);
        }

        // The new step is created under the same parent as the clicked step, with the computed
        // order.
        ProcessFlowItemDto newSingleStep = ProcessFlowApiHelper.GetNewChildItemDto(FmeaId, singleStep!.ParentId!.Value, newOrder);

        // Postconditions
        await ProcessFlowApiHelper.CreateNewItem(newSingleStep, FmeaId, ProcessFlowItemList);
        // The new step is added to the local list only after CreateNewItem has completed.
        // StateChange then lets the parent re-render with it.
        ProcessFlowItemList.Add(newSingleStep);
        await StateChange.InvokeAsync();

        // Invariant
        Debug.Assert(newSingleStep.ProcessItemType == ProcessItemType.SingleStep);
    }

    /// <summary>
    /// Adds a new process item above or below the specified process item
    /// </summary>
    /// <param name="process">The reference process item</param>
    /// <param name="direction">Whether to add above or below</param>
    private async Task AddNewProcess(ProcessFlowItemDto process, Direction direction)
    {
        // Preconditions
        if (process is null || this.ProcessFlowItemList is null)
        {
            return;
        }

        // Stays 0 if the direction is neither Above nor Below.
        int newOrder = 0;

        if (direction == Direction.Above)
        {
            // The nearest lower order is searched across the whole list, with no filter by parent
            // or item type.
            ProcessFlowItemDto? previousItem = ProcessFlowItemList?
                .Where(i => i.Order < process.Order)
                .OrderByDescending(i => i.Order)
                .FirstOrDefault();
            int previousOrder = previousItem is null ? 0 : previousItem!.Order;

            newOrder = await NewOrderBetween(ProcessFlowItemList, previousOrder, process.Order);
        }
        else if (direction == Direction.Below)
        {
            ProcessFlowItemDto? nextItem = ProcessFlowItemList?
                .Where(i => i.Order > process.Order)
                .OrderBy(i => i.Order)
                .FirstOrDefault();
            // With nothing below, a gap of 10000 is assumed, so a process at 300 gets a new one at
            // 5300.
            int nextOrder = nextItem is null ? process.Order + ProcessFlow.SortOrderStep : nextItem!.Order;

            newOrder = await NewOrderBetween(ProcessFlowItemList, process.Order, nextOrder);
        }

        ProcessFlowItemDto newProcess = ProcessFlowApiHelper.GetNewParentItemDto(FmeaId, newOrder);

        await this.ProcessFlowApiHelper.CreateNewItem(newProcess, FmeaId, ProcessFlowItemList);
        // The new process follows the same order: created first, then added locally, then
        // StateChange is raised.
        this.ProcessFlowItemList.Add(newProcess);
        await StateChange.InvokeAsync();

        // Invariant
        Debug.Assert(newProcess.ProcessItemType == ProcessItemType.Process);
    }

    /// <summary>
    /// Remembers the item to delete and opens the confirmation dialog
    /// </summary>
    /// <param name="item">The item to delete</param>
    private Task ConfirmDelete(ProcessFlowItemDto item)
    {
        // The item is only remembered here; deletion waits until Yes is clicked in the dialog.
        this.itemToDelete = item;
        this.showConfirmDialog = true;

        // Returns a completed task so it can be awaited in the menu switch like the other actions.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Handles the confirmation of deleting a process flow item.
    /// Deletes the selected item if one is selected and closes the dialog.
    /// This method is called when the user clicks the "Yes" button in the confirmation dialog.
    /// </summary>
    private async Task OnConfirmDelete()
    {
        if (itemToDelete is not null)
        {
            // The dialog closes and the pending item is cleared after the delete finishes, whether
            // or not an item was set.
            await DeleteProcessflow(itemToDelete);
        }
        showConfirmDialog = false;
        itemToDelete = null;
    }

    /// <summary>
    /// Cancels the deletion of an item, closes the dialog, and resets the selected item.
    /// This method is called when the user clicks the "No" button in the confirmation dialog.
    /// </summary>
    private void OnCancelDelete()
    {
        // Clearing the pending item means a later Yes cannot delete the item that was declined
        // here.
        showConfirmDialog = false;
        itemToDelete = null;
    }

    /// <summary>
    /// Represents the possible directions for adding new items relative to existing ones
    /// </summary>
    private enum Direction
    {
        Above,
        Below,
        Left,
        Right
    }
}
