/*
 * Wraps ISmartAPI calls for three levels of FMEA rows (failure effects, failure modes and failure
 * causes) and keeps a caller-owned in-memory list in step with each call. Deletes call the API
 * first and only then remove the item from the list. Create-or-update chooses insert when the
 * row's id is 0 and puts the object returned by the POST into the list; rows that already exist
 * are sent with PUT and the list is left as is. Level 2 inserts may also append a new local row
 * after the highest Order. Every method rethrows failures, so the list is unchanged when the API
 * call throws.
 */
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Global;

namespace PelreVio.Client.Pages.FMEA.Smart
{
    public class SmartApiHelper
    {
        public ISmartAPI SmartApi { get; }

        public SmartApiHelper(ISmartAPI smartAPI)
        {
            this.SmartApi = smartAPI;
        }

        public async Task Lvl1Delete(List<Lvl1FailureEffectDto> lvl1FailureEffectsList, Lvl1FailureEffectDto item)
        {
            try
            {
                await SmartApi.Lvl1FailureEffectDELETEAsync(item.Lvl1FailureEffectId);
                // The item is matched with == against the passed item, so the caller must pass the
                // instance held in the list (or one that compares equal) for it to be removed.
                var listItem = lvl1FailureEffectsList.FirstOrDefault(i => i == item);
                if (listItem != null)
                    lvl1FailureEffectsList.Remove(listItem);
            }
            catch (Exception)
            {
                // Stops in the debugger when one is attached, then rethrows with the original
                // stack trace.
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                throw;
            }
        }

        public async Task Lvl1CreateOrUpdateHandler(List<Lvl1FailureEffectDto> lvl1FailureEffectsList, Lvl1FailureEffectDto item)
        {
            try
            {
                // An id of 0 marks a row that has not yet been saved.
                if (item.Lvl1FailureEffectId == 0)
                {
                    //Insert
                    var result = await SmartApi.Lvl1FailureEffectPOSTAsync(item);
                    // Replacing the item in place keeps the row's position and leaves the list
                    // holding the object returned by the POST instead of the unsaved one. If the
                    // item is not in the list, the result is appended.
                    var listItem = lvl1FailureEffectsList.FirstOrDefault(i => i == item);
                    if (listItem != null)
                        lvl1FailureEffectsList[lvl1FailureEffectsList.IndexOf(listItem)] = result;
                    else
                        lvl1FailureEffectsList.Add(result);
                }
                else
                {
                    //Update
                    await SmartApi.Lvl1FailureEffectPUTAsync(item.Lvl1FailureEffectId, item);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }


        //Lvl2

        public async Task Lvl2Delete(List<Lvl2FailureModeDto> lvl2FailureModeList, Lvl2FailureModeDto item)
        {
            try
            {
                await SmartApi.Lvl2FailureModeDELETEAsync(item.Lvl2FailureModeId);
                // Same reference-style match as Lvl1Delete: only an item found with == is removed.
                var listItem = lvl2FailureModeList.FirstOrDefault(i => i == item);
                if (listItem != null)
                    lvl2FailureModeList.Remove(listItem);
            }
            catch (Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                throw;
            }
        }

        public async Task Lvl2CreateOrUpdateHandler(List<Lvl2FailureModeDto> lvl2FailureModeList, Lvl2FailureModeDto item)
        {
            try
            {
                if (item.Lvl2FailureModeId == 0)
                {
                    //Insert
                    var result = await SmartApi.Lvl2FailureModePOSTAsync(item);
                    // Same replace-or-append step as level 1, so the row keeps its position.
                    var listItem = lvl2FailureModeList.FirstOrDefault(i => i == item);
                    if (listItem != null)
                        lvl2FailureModeList[lvl2FailureModeList.IndexOf(listItem)] = result;
                    else
                        lvl2FailureModeList.Add(result);

                    //insert new one automatically , if this is the lastone (ordered by)
                    var maxItem = lvl2FailureModeList.OrderByDescending(o=>o.Order).FirstOrDefault();
                    // Example: for rows with orders 1000 and 2000, if the 2000 row is not empty a
                    // new row with order 3000 is added. If a higher-ordered empty row already
                    // exists, no new row is added.
                    if (maxItem != null && !maxItem.IsEmpty())
                    {
                        // With an explicit order, GetNewLvl2Item ignores the list argument. The
                        // new row is only added locally; no POST is made for it here.
                        var newItem = SmartHelper.GetNewLvl2Item(item.FmeaId, null, maxItem.Order + SmartHelper.SmartOrderStep);
                        lvl2FailureModeList.Add(newItem);
                    }
                }
                else
                {
                    //Update
                    await SmartApi.Lvl2FailureModePUTAsync(item.Lvl2FailureModeId, item);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }



        //Lvl3
        public async Task Lvl3Delete(List<Lvl3FailureCauseDto> lvl3FailureCauseList, Lvl3FailureCauseDto item)
        {
            try
            {
                await SmartApi.Lvl3FailureCauseDELETEAsync(item.Lvl3FailureCauseId);
                var listItem = lvl3FailureCauseList.FirstOrDefault(i => i == item);
                if (listItem != null)
                    lvl3FailureCauseList.Remove(listItem);
            }
            catch (Exception)
            {
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                throw;
            }
        }

        public async Task Lvl3CreateOrUpdateHandler(List<Lvl3FailureCauseDto> lvl3FailureCauseList, Lvl3FailureCauseDto item)
        {
            try
            {
                // An id of 0 means insert; any other id means update.
                if (item.Lvl3FailureCauseId == 0)
                {
                    //Insert
                    var result = await SmartApi.Lvl3FailureCausePOSTAsync(item);
                    // The POST result replaces the passed item at its index, or is appended if the
                    // item is not in the list.
                    var listItem = lvl3FailureCauseList.FirstOrDefault(i => i == item);
                    if (listItem != null)
                        lvl3FailureCauseList[lvl3FailureCauseList.IndexOf(listItem)] = result;
                    else
                        lvl3FailureCauseList.Add(result);
                }
                else
                {
                    //Update
                    await SmartApi.Lvl3FailureCausePUTAsync(item.Lvl3FailureCauseId, item);
                }
            }
            catch (Exception)
            {
                // Unlike the level 1 and 2 handlers, this one also breaks into an attached
                // debugger before rethrowing.
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                throw;
            }
        }

    }
}
