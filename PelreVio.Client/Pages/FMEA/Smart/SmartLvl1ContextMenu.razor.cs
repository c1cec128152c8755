/*
 * Code-behind for the right-click menu on lvl1 failure-effect columns. OnOpen records the target
 * and drops a RightClickParameter older than 500 ms. OnMenuSelection then uses the item Id to add
 * a column left or right of the right-clicked effect, or to delete it. Both actions go through
 * SmartApiHelper on Lvl1FailureEffectsList and then raise Lvl1StateChange so the parent can
 * refresh.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;
using PelreVio.Client.Helpers;
using PelreVio.Client.Models;
using PelreVio.DTO.Fmea;

namespace PelreVio.Client.Pages.FMEA.Smart;

[Authorize]
public partial class SmartLvl1ContextMenu
{
    [Parameter] public int FmeaId { get; set; }
    [Parameter] public Lvl1RightClickParameter RightClickParameter { get; set; }
    [Parameter] public List<Lvl1FailureEffectDto> Lvl1FailureEffectsList { get; set; }

    [Parameter] public EventCallback Lvl1StateChange { get; set; }

    /// <summary>
    /// These are compared against the selected MenuItem.Id in OnMenuSelection.
    /// </summary>
    private const string IdAddLeft = "lvl1addleft";
    private const string IdAddRight = "lvl1addright";

    private const string IdDelete = "lvl1delete";

    public MenuItem SelectedItem;
    private string SelectedCard;

    private void OnOpen(BeforeOpenCloseMenuEventArgs<MenuItem> args)
    {
        SelectedCard = args.TargetId;
        if (RightClickParameter != null)
        {
            // For example, a right-click stamped 800 ms before the menu opens is cleared, so a
            // later selection passes null and AddNewColumn or DeleteColumn returns without doing
            // anything.
            if ((DateTime.Now - RightClickParameter.TimeStamp).TotalMilliseconds > 500)
            {
                RightClickParameter = null;
            }
        }
    }

    private async Task OnMenuSelection(MenuEventArgs<MenuItem> args)
    {
        SelectedItem = args.Item;
        // An item whose Id matches none of the three constants does nothing.
        if (SelectedItem.Id == IdAddLeft)
        {
            await AddNewColumn(RightClickParameter?.Lvl1FailureEffect, OrderHelper.Direction.BeforeOrLeft);
        }
        else if (SelectedItem.Id == IdAddRight)
        {
            await AddNewColumn(RightClickParameter?.Lvl1FailureEffect, OrderHelper.Direction.AfterOrRight);
        }
        else if (SelectedItem.Id == IdDelete)
        {
            await DeleteColumn(RightClickParameter?.Lvl1FailureEffect);
        }
    }

    private async Task AddNewColumn(Lvl1FailureEffectDto lvl1, OrderHelper.Direction direction)
    {
        if (lvl1 == null)
        {
            return;
        }

        if (Lvl1FailureEffectsList == null)
        {
            return;
        }

        // The order is computed relative to the clicked effect in the chosen direction, and the
        // new item copies that effect's FunctionType.
        var myOrder = OrderHelper.GetNewOrder(Lvl1FailureEffectsList, lvl1, direction);

        var newLvl1 = SmartHelper.GetNewLvl1Item(FmeaId, lvl1.FunctionType, order: myOrder);

        await SmartApiHelper.Lvl1CreateOrUpdateHandler(Lvl1FailureEffectsList, newLvl1);
        // This is raised only after the create-or-update call has finished, so the parent sees the
        // updated list.
        await Lvl1StateChange.InvokeAsync();
    }

    private async Task DeleteColumn(Lvl1FailureEffectDto lvl1)
    {
        if (lvl1 == null)
        {
            return;
        }

        await SmartApiHelper.Lvl1Delete(Lvl1FailureEffectsList, lvl1);
        await Lvl1StateChange.InvokeAsync();
    }

    [Inject] private SmartApiHelper SmartApiHelper { get; set; }
}
