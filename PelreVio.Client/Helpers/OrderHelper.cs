using PelreVio.Client.Pages.FMEA.Smart;
using PelreVio.DTO.Shared.Interfaces;

namespace PelreVio.Client.Helpers;

public static class OrderHelper
{
    public enum Direction
    {
        BeforeOrLeft,
        AfterOrRight
    }

    /// <summary>
    /// Order for a new item beside the given one: midway to its neighbour on that side, or one
    /// SmartOrderStep past the end when it has none.
    /// </summary>
    public static int GetNewOrder<T>(IEnumerable<T> items, IOrder item, Direction direction = Direction.AfterOrRight) where T : IOrder
    {
        if (direction == Direction.BeforeOrLeft)
        {
            int? previous = items.Where(i => i.Order < item.Order).Select(i => (int?)i.Order).Max();
            return previous is null ? item.Order - SmartHelper.SmartOrderStep : (previous.Value + item.Order) / 2;
        }
        int? next = items.Where(i => i.Order > item.Order).Select(i => (int?)i.Order).Min();
        return next is null ? item.Order + SmartHelper.SmartOrderStep : (item.Order + next.Value) / 2;
    }
}
