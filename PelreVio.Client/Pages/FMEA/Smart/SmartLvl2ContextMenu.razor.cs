/*
 * Context menu for level-2 failure-mode rows that inserts a new row above or below the
 * right-clicked row, or deletes it. OnOpen checks that the right-click data is fresh.
 * OnMenuSelection then dispatches by menu item id. Each action saves through SmartApiHelper before
 * raising Lvl2StateChange so the parent refreshes.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Navigations;
using PelreVio.Client.Helpers;
using PelreVio.Client.Models;
using PelreVio.DTO.Fmea;

namespace PelreVio.Client.Pages.FMEA.Smart;

[Authorize]
public partial class SmartLvl2ContextMenu
{
    private enum Direction
    {
        Above,
        Below
    }

    private const string IdLineAddAbove = "lvl2AddAbove";
    private const string IdLineAddBelow = "lvl2AddBelow";
    private const string IdDelete = "lvl2delete";

    [Parameter] public int FmeaId { get; set; }

    [Parameter] public Lvl2RightClickParameter? RightClickParameter { get; set; }
    [Parameter] public List<Lvl2FailureModeDto>? Lvl2FailureModeList { get; set; }

    [Parameter] public EventCallback Lvl2StateChange { get; set; }

    /// <summary>
    /// 获取两个数中间的数
    /// </summary>
    public static int CalculateNewOrder(int order1, int order2)
    {
        // Integer midpoint: 10 and 20 give 15, while adjacent orders 10 and 11 give 10 because the
        // division truncates.
        return (order1 + order2) / 2;
    }

    public MenuItem SelectedItem;
    private string SelectedCard;

    private void OnOpen(BeforeOpenCloseMenuEventArgs<MenuItem> args)
    {
        SelectedCard = args.TargetId;

        if (RightClickParameter is not null)
        {
            // The parameter must come from the right-click that opened this menu. One set more
            // than 500 ms earlier is treated as stale and cleared, so a later selection does
            // nothing.
            if ((DateTime.Now - RightClickParameter.TimeStamp).TotalMilliseconds > 500)
            {
                RightClickParameter = null;
            }
        }
    }

    private async Task OnMenuSelection(MenuEventArgs<MenuItem> args)
    {
        var item = args.Item;

        if (RightClickParameter is not null)
        {
            // Unknown item ids fall through to a completed task, so only the three menu ids
            // trigger any work.
            await (item.Id switch
            {
                IdLineAddAbove => AddNewLine(RightClickParameter.Lvl2FailureMode,
                    OrderHelper.Direction.BeforeOrLeft),
                IdLineAddBelow => AddNewLine(RightClickParameter.Lvl2FailureMode, OrderHelper.Direction.AfterOrRight),
                IdDelete => DeleteLine(RightClickParameter.Lvl2FailureMode),
                _ => Task.CompletedTask
            });
        }
    }

    private async Task AddNewLine(Lvl2FailureModeDto? lvl2, OrderHelper.Direction direction)
    {
        if (lvl2 is not null && Lvl2FailureModeList is not null)
        {
            // The new order is computed from the current list relative to the clicked row: before
            // it for "above", after it for "below".
            int order = OrderHelper.GetNewOrder(Lvl2FailureModeList, lvl2, direction);

            var newItem = SmartHelper.GetNewLvl2Item(FmeaId, null, order);

            await SmartApiHelper.Lvl2CreateOrUpdateHandler(Lvl2FailureModeList, newItem);
            // Raised only after the save has finished, so the parent re-renders with the stored
            // row.
            await Lvl2StateChange.InvokeAsync();
        }
    }

    private async Task DeleteLine(Lvl2FailureModeDto? lvl2)
    {
        if (lvl2 is not null)
        {
            // Unlike AddNewLine, only the row is null-checked here; the list is passed on as it
            // is.
            await SmartApiHelper.Lvl2Delete(Lvl2FailureModeList, lvl2);
            await Lvl2StateChange.InvokeAsync();
        }
    }

    [Inject] private SmartApiHelper SmartApiHelper { get; set; }
}
