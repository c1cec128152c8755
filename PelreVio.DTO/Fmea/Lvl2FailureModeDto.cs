/*
 * Holds a level 2 failure mode row with function, product characteristic and specification texts,
 * optional special characteristic and control plan ids, and ids of processes marked control plan
 * relevant.
 */
using PelreVio.DTO.Shared;
using PelreVio.DTO.Shared.Interfaces;


namespace PelreVio.DTO.Fmea
{
    public class Lvl2FailureModeDto : ILvl2FailureMode, IOrder
    {
        public int Lvl2FailureModeId { get; set; }
        public int FmeaId { get; set; }
        public int Order { get; set; }
        public string? FailureMode { get; set; }
        public string? FunctionAndRequirement { get; set; }
        public string? ProductCharacteristic { get; set; }
        public string? Specification { get; set; }
        public int? SpecialCharacteristicsId { get; set; }
        public int? ControlPlanId { get; set; }
        public List<int> ProcessIdsControlPlanRelevant { get; set; }

        /// <summary>
        /// True only when all four text fields are null or empty; whitespace counts as content, and
        /// the ids and process list are not checked.
        /// </summary>
        public bool IsEmpty()
        {
            return String.IsNullOrEmpty(FailureMode) &&
                   String.IsNullOrEmpty(FunctionAndRequirement) &&
                   String.IsNullOrEmpty(ProductCharacteristic) &&
                   String.IsNullOrEmpty(Specification);
        }
    }
}
