/*
 * Holds one entry of an FMEA process flow with its order and optional process type; an entry
 * without a parent is a process, one with a parent is a single step.
 */
namespace PelreVio.DTO.Fmea
{
    public enum ProcessItemType { Process, SingleStep }

    public class ProcessFlowItemDto
    {
        public int Id { get; set; }
        public int FmeaId { get; set; }
        public int Order { get; set; }
        public int? ProcessTypeParameterId { get; set; }
        public string? ProcessName { get; set; }
        public int? ParentId { get; set; }
        public ProcessItemType ProcessItemType => ParentId == null ? ProcessItemType.Process : ProcessItemType.SingleStep;
        /// <summary>
        /// Empty when the name is null or whitespace and the process type is unset, with 0 treated
        /// like null.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrWhiteSpace(ProcessName) && (ProcessTypeParameterId == null || ProcessTypeParameterId == 0);
        }
    }
}
