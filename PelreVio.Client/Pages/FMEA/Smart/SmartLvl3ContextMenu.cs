/*
 * Renders a right-click menu for level-3 failure-cause columns and turns each chosen entry into a
 * change to the shared Lvl3FailureCauseList. When the menu opens, OnOpen drops a right-click
 * context older than 500 ms. OnMenuSelection then uses the remaining RightClickParameter, picked
 * by the item Id, to insert a column beside the clicked one, delete it, or create actions for it.
 * Column changes go through SmartApiHelper and are followed by Lvl3StateChange so the parent
 * refreshes. New actions are appended to ActionList and reported back through the bound modal id
 * and visibility callbacks.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using Syncfusion.Blazor.DataForm;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Navigations;
using Syncfusion.Blazor.Popups;
using PelreVio.Client.Helpers;
using PelreVio.Client.Models;
using PelreVio.DTO.Fmea;
using System.Collections.ObjectModel;
using static PelreVio.Client.Helpers.OrderHelper;

namespace PelreVio.Client.Pages.FMEA.Smart
{
    public class SmartLvl3ContextMenu : ComponentBase
    {
        #region Parameter
        [Parameter]
        public int FmeaId { get; set; }

        [Parameter]
        public Lvl3RightClickParameter RightClickParameter { get; set; }

        [Parameter]
        public List<Lvl3FailureCauseDto> Lvl3FailureCauseList { get; set; }

        [Parameter]
        public EventCallback Lvl3StateChange { get; set; }

        [Parameter] public ObservableCollection<ActionDto> ActionList { get; set; }
        [Parameter] public bool ActionModalVisibility { get; set; }
        [Parameter] public EventCallback<bool> ActionModalVisibilityChanged { get; set; }

        [Parameter] public int? ActionModalLvl3Id { get; set; }
        [Parameter] public EventCallback<int?> ActionModalLvl3IdChanged { get; set; }


        private enum Direction { Left, Right }
        #endregion

        #region Variablen
        /// <summary>
        /// OnMenuSelection dispatches on these Id values, not on the menu text, so the text can
        /// change without affecting which action runs.
        /// </summary>
        private const string IdAddLeft = "lvl3addLeft";
        private const string IdAddRight = "lvl3addRight";
        private const string IdDelete = "lvl3delete";
        private const string IdActionAdd = "lvl3addAction";
        public MenuItem SelectedItem;
        private string SelectedCard;
        #endregion
        #region Injects
        [Inject]
        private ActionApiHelper ActionApiHelper { get; set; }

        [Inject]
        private SmartApiHelper SmartApiHelper { get; set; }
        #endregion

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<SfContextMenu<MenuItem>>(0);
            // The menu opens only over elements matching these CSS selectors, so the parent's
            // markup must carry these class names.
            builder.AddComponentParameter(1, "Target", ".lvl3-context-menu");
            builder.AddComponentParameter(2, "Filter", ".lvl3-context-menu-filter");
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(menuBuilder =>
            {
                menuBuilder.OpenComponent<MenuItems>(4);
                menuBuilder.AddAttribute(5, "ChildContent", (RenderFragment)(itemsBuilder =>
                {
                    // Each AddMenuItem call uses four sequence numbers (sequence to sequence+3)
                    // and each separator uses two, so the start values are spaced to keep every
                    // sequence number unique and fixed per call site; e.g. the item at 6 uses 6–9
                    // and the next starts at 11.
                    AddMenuItem(itemsBuilder, 6, IdAddLeft, "Add Column to the Left", "sqs-col-add-left");
                    AddMenuItem(itemsBuilder, 11, IdAddRight, "Add Column to the Right", "sqs-col-add-right");
                    AddSeparator(itemsBuilder, 16);
                    AddMenuItem(itemsBuilder, 19, IdDelete, "Delete Column", "sqs-col-delete");
                    AddSeparator(itemsBuilder, 24);
                    AddMenuItem(itemsBuilder, 27, IdActionAdd, "Add Action", "sqs-action-add");
                }));
                menuBuilder.CloseComponent();

                menuBuilder.OpenComponent<MenuEvents<MenuItem>>(32);
                menuBuilder.AddComponentParameter(33, "ItemSelected", EventCallback.Factory.Create<MenuEventArgs<MenuItem>>(this, OnMenuSelection));
                menuBuilder.AddComponentParameter(34, "OnOpen", EventCallback.Factory.Create<BeforeOpenCloseMenuEventArgs<MenuItem>>(this, OnOpen));
                menuBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private static void AddMenuItem(RenderTreeBuilder builder, int sequence, string id, string text, string iconCss)
        {
            builder.OpenComponent<MenuItem>(sequence);
            builder.AddComponentParameter(sequence + 1, "Id", id);
            builder.AddComponentParameter(sequence + 2, "Text", text);
            builder.AddComponentParameter(sequence + 3, "IconCss", iconCss);
            builder.CloseComponent();
        }

        private static void AddSeparator(RenderTreeBuilder builder, int sequence)
        {
            builder.OpenComponent<MenuItem>(sequence);
            builder.AddComponentParameter(sequence + 1, "Separator", true);
            builder.CloseComponent();
        }

        /// <summary>
        /// Stores the id of the element the menu opened on and clears RightClickParameter when its
        /// TimeStamp is more than 500 ms old; a timestamp 800 ms back is cleared and one 200 ms
        /// back is kept, and once cleared OnMenuSelection does nothing.
        /// </summary>
        private void OnOpen(BeforeOpenCloseMenuEventArgs<MenuItem> args)
        {
            SelectedCard = args.TargetId;
            if (RightClickParameter != null)
            {
                if ((DateTime.Now - RightClickParameter.TimeStamp).TotalMilliseconds > 500)
                {
                    RightClickParameter = null;
                }
            }
        }

        /// <summary>
        /// Integer midpoint of two order values, truncated by integer division: 10 and 20 give 15,
        /// while 10 and 11 give 10, the same as order1.
        /// </summary>
        public static int CalculateNewOrder(int order1, int order2)
        {
            return (order1 + order2) / 2;
        }

        /// <summary>
        /// Nothing runs unless a fresh right-click context with a failure cause is present; the Add
        /// Action branch also requires a Lvl3FailureCauseId other than 0.
        /// </summary>
        private async Task OnMenuSelection(MenuEventArgs<MenuItem> args)
        {
            SelectedItem = args.Item;
            if (RightClickParameter?.Lvl3FailureCause != null)
            {
                #region Lvl 3
                if (SelectedItem.Id == IdAddLeft)
                {
                    await AddNewColumn(RightClickParameter.Lvl3FailureCause, OrderHelper.Direction.BeforeOrLeft);
                }
                else if (SelectedItem.Id == IdAddRight)
                {
                    await AddNewColumn(RightClickParameter.Lvl3FailureCause, OrderHelper.Direction.AfterOrRight);
                }
                else if (SelectedItem.Id == IdDelete)
                {
                    await DeleteColumn(RightClickParameter.Lvl3FailureCause);
                }
                #endregion
                #region Lvl 4
                else if (SelectedItem.Id == IdActionAdd && RightClickParameter.Lvl3FailureCause.Lvl3FailureCauseId != 0)
                {
                    var actions = await ActionApiHelper.AddNewPreventivAndDetectionAction(RightClickParameter.Lvl3FailureCause);
                    // When ActionList is null the returned actions are not added locally, but the
                    // modal is still opened.
                    actions.ForEach(action => { ActionList?.Add(action); });
                    ActionModalVisibility = true;
                    // The id is set and reported before visibility, so the parent already knows
                    // which failure cause the modal belongs to when it is told to show it.
                    ActionModalLvl3Id = RightClickParameter.Lvl3FailureCause.Lvl3FailureCauseId;
                    await ActionModalLvl3IdChanged.InvokeAsync(ActionModalLvl3Id);
                    await ActionModalVisibilityChanged.InvokeAsync(true);
                }
                #endregion
            }
        }



        /// <summary>
        /// Returns without change when the clicked item or the list is null. The new order is
        /// computed only among items sharing the clicked item's ProcessFlowItemId, so other process
        /// flow items' columns don't affect placement; the new item is saved before the parent is
        /// notified.
        /// </summary>
        private async Task AddNewColumn(Lvl3FailureCauseDto lvl3, OrderHelper.Direction direction)
        {
            if (lvl3 == null || Lvl3FailureCauseList == null)
            {
                return;
            }

            int newOrder = OrderHelper.GetNewOrder(Lvl3FailureCauseList.Where(i => i.ProcessFlowItemId == lvl3.ProcessFlowItemId).ToList(), lvl3, direction);
            Lvl3FailureCauseDto lvl3FailureCauseDto = SmartHelper.GetNewLvl3Item(FmeaId, lvl3.ProcessFlowItemId, order: newOrder);
            await SmartApiHelper.Lvl3CreateOrUpdateHandler(Lvl3FailureCauseList, lvl3FailureCauseDto);
            await Lvl3StateChange.InvokeAsync();
        }


        /// <summary>
        /// Removes the clicked item through SmartApiHelper together with the list, then notifies
        /// the parent; a null item is ignored.
        /// </summary>
        private async Task DeleteColumn(Lvl3FailureCauseDto lvl3)
        {
            if(lvl3 == null)
            {
                return;
            }

            await SmartApiHelper.Lvl3Delete(Lvl3FailureCauseList, lvl3);
            await Lvl3StateChange.InvokeAsync();
        }

    }
}
