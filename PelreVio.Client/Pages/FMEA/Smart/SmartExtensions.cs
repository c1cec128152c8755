/*
 * Extension helpers for FMEA rows. GetLvl3Item ensures each process flow item has at least two
 * failure cause rows, padding the caller's list with new unsaved rows; three switches map
 * FunctionTypeEnum values to display labels.
 */
using PelreVio.DTO.Fmea;

namespace PelreVio.Client.Pages.FMEA.Smart
{
    public static class SmartExtensions
    {
        public static List<Lvl3FailureCauseDto> GetLvl3Item(this List<Lvl3FailureCauseDto> lvl3FailureCauseList, int fmeaId, int processFlowItemId)
        {
            // This is a new list, but it holds the same objects as the caller's list.
            var lvl3ItemsForProcessFlow = lvl3FailureCauseList.Where(l => l.ProcessFlowItemId == processFlowItemId).ToList();
            if (lvl3ItemsForProcessFlow.Count < 2)
            {
                // Example: no rows gives max 0, and the loop adds orders 1000 and 2000. One row
                // with order 1000 gives only i = 1, adding order 3000. New rows go into both the
                // caller's list and the returned subset.
                var max = lvl3ItemsForProcessFlow.Select(r => r.Order).DefaultIfEmpty(0).Max();
                for (var i = lvl3ItemsForProcessFlow.Count; i < 2; i++)
                {
                    var newItem = SmartHelper.GetNewLvl3Item(fmeaId, processFlowItemId, null, max + ((i + 1) * SmartHelper.SmartOrderStep));
                    lvl3FailureCauseList.Add(newItem);
                    lvl3ItemsForProcessFlow.Add(newItem);
                }
            }

            // Only this process flow item's rows are returned, sorted by Order.
            return lvl3ItemsForProcessFlow.OrderBy(r => r.Order).ToList();
        }

        public static string Lvl1GetTranslationForFunction(this FunctionTypeEnum functionType)
        {
            // Any unmapped value yields "Error".
            return functionType switch
            {
                FunctionTypeEnum.EndUser => "End user",
                FunctionTypeEnum.ShipToPlant => "Ship-to-plant",
                FunctionTypeEnum.InPlant => "In-plant",
                _ => "Error",
            };
        }

        public static string Lvl1GetTranslationForFailureEffects(this FunctionTypeEnum functionType)
        {
            return functionType switch
            {
                FunctionTypeEnum.EndUser => "End user",
                FunctionTypeEnum.ShipToPlant => "Ship-to-plant",
                FunctionTypeEnum.InPlant => "In-plant",
                _ => "Error",
            };
        }

        public static string Lvl1GetTranslationForSeverity(this FunctionTypeEnum functionType)
        {
            // Same mapping as the two methods above, except EndUser is capitalized as "End User".
            return functionType switch
            {
                FunctionTypeEnum.EndUser => "End User",
                FunctionTypeEnum.ShipToPlant => "Ship-to-plant",
                FunctionTypeEnum.InPlant => "In-plant",
                _ => "Error",
            };
        }

    }
}
