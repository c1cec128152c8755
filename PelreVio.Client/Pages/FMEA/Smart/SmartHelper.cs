/*
 * Creates new unsaved level 1, 2 and 3 rows. Each row gets the FMEA id and an Order that is either
 * taken from the caller or computed as the highest Order in the optional list plus SmartOrderStep.
 */
using PelreVio.DTO.Fmea;

namespace PelreVio.Client.Pages.FMEA.Smart
{
    public static class SmartHelper
    {
        /// <summary>
        /// Gap added to the current highest Order when a new row's order is computed.
        /// </summary>
        public const int SmartOrderStep = 1000;

        public static Lvl1FailureEffectDto GetNewLvl1Item(int fmeaId, FunctionTypeEnum type, List<Lvl1FailureEffectDto>? lvl1List = null, int? order = null)
        {
            // An explicit order is used unchanged. Otherwise, list orders 1000 and 4000 give 5000,
            // and a null or empty list gives 1000.
            return new Lvl1FailureEffectDto
            {
                FmeaId = fmeaId,
                FunctionType = type,
                Order = order ?? (lvl1List?.Select(l => l.Order).DefaultIfEmpty(0).Max() ?? 0) + SmartOrderStep
            };
        }

        public static Lvl2FailureModeDto GetNewLvl2Item(int fmeaId, List<Lvl2FailureModeDto>? lvl2List = null, int? order = null)
        {
            return new Lvl2FailureModeDto
            {
                FmeaId = fmeaId,
                Order = order ?? (lvl2List?.Select(l=>l.Order).DefaultIfEmpty(0).Max()??0)+SmartOrderStep
            };
        }

        public static Lvl3FailureCauseDto GetNewLvl3Item(int fmeaId, int processFlowItemId, List<Lvl3FailureCauseDto>? lvl3List=null, int? order=null)
        {
            // Same order rule as level 1. The list passed here is not filtered by
            // processFlowItemId.
            return new Lvl3FailureCauseDto
            {
                FmeaId = fmeaId,
                ProcessFlowItemId = processFlowItemId,
                Order = order ?? (lvl3List?.Select(l => l.Order).DefaultIfEmpty(0).Max()??0) + SmartOrderStep
            };
        }
    }
}
