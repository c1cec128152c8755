/*
 * Wraps process-flow calls on ISmartAPI and keeps a caller-owned list of ProcessFlowItemDto in
 * step with them. The static factories build unsaved items with Id 0, either top-level or under a
 * parent. CreateNewItem posts such an item, copies back the server id and may append a blank
 * top-level row, while DeleteExistingItem removes an item from the list only after the server
 * delete returns. API exceptions are rethrown unchanged to the caller.
 */
using PelreVio.DTO.Fmea;
using System.Linq;

namespace PelreVio.Client.Pages.FMEA.ProcessFlow
{
    public class ProcessFlowApiHelper
    {
        public ISmartAPI SmartApi { get; }

        public ProcessFlowApiHelper(ISmartAPI smartAPI)
        {
            this.SmartApi = smartAPI;
        }

        /// <summary>
        /// Leaves ParentId unset (null), which CreateNewItem reads as a top-level item.
        /// </summary>
        public static ProcessFlowItemDto GetNewParentItemDto(int fmeaId, int sortOrder)
        {
            return new ProcessFlowItemDto { Id = 0, FmeaId = fmeaId, Order = sortOrder};
        }

        public static ProcessFlowItemDto GetNewChildItemDto(int fmeaId, int parentId, int sortOrder)
        {
            return new ProcessFlowItemDto
            {
                Id = 0,
                FmeaId = fmeaId,
                ParentId = parentId,
                Order = sortOrder
            };
        }

        /// <summary>
        /// Directly updates an existing <see cref="ProcessFlowItemDto"/> via you SmartApi
        /// </summary>
        public async Task UpdateExistingItem(ProcessFlowItemDto item)
        {
            try
            {
                await SmartApi.ProcessFlowPUTAsync(item.Id, item);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Directly deletes an existing <see cref="ProcessFlowItemDto"/> via you SmartApi
        /// </summary>
        public async Task DeleteExistingItem(ProcessFlowItemDto item, List<ProcessFlowItemDto> processFlowItems)
        {
            try
            {
                await SmartApi.ProcessFlowDELETEAsync(item.Id);
                // Runs only if the DELETE call did not throw, so a failed delete leaves the list
                // unchanged.
                processFlowItems.Remove(item);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Directly "creates" a given <see cref="ProcessFlowItemDto"/> via you SmartApi
        /// </summary>
        public async Task CreateNewItem(ProcessFlowItemDto item, int fmeaId, List<ProcessFlowItemDto> processFlowItems)
        {
            try
            {
                var flowelement = await SmartApi.ProcessFlowPOSTAsync(item);
                // Copies the server-assigned id onto the caller's object, replacing the 0 set by
                // the factories.
                item.Id = flowelement.Id;

                // For a top-level item, takes the non-null top-level entry with the highest Order,
                // and if it is not empty, appends a blank parent after the returned order. For
                // example, order 20 with a step of 10 gives 30. First() throws when the list has
                // no non-null top-level entry.
                if (item.ParentId == null && !processFlowItems.Where(p => p != null && p.ParentId == null).OrderByDescending(p => p.Order).First().IsEmpty())
                {
                    processFlowItems.Add(GetNewParentItemDto(fmeaId, flowelement.Order + ProcessFlow.SortOrderStep));
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
