/*
 * Loads everything the master-data page renders for the routed FmeaId through ISmartAPI, then
 * reads the user's write permission for master data. The master-data record is fetched first
 * because every later call is keyed by its MasterDataId. Any exception stops loading and puts its
 * message in errorMessage, which the render code shows and passes to child components.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using PelreVio.Client.Services;
using PelreVio.DTO.Fmea;
using PelreVio.DTO.Global;

namespace PelreVio.Client.Pages.FMEA.MasterData
{
    public partial class MasterData
    {
        [Parameter]
        public int FmeaId { get; set; }
        /// <summary>
        /// Starts as an empty DTO and is replaced by the fetched record.
        /// </summary>
        FmeaMasterDataDto masterData = new FmeaMasterDataDto();
        List<FmeaMDLegalReqDto> legalReqList;
        List<FmeaMDSpecialCharacteristicDto> specialCharaList;
        List<FmeaMDInterfaceDto> interfaceList;
        List<FmeaMDLLComparableProductsDto> lessonsLearnd;
        List<FmeaMDResourceDto> resouceList;
        int? lessonsLearndCount;

        string errorMessage = string.Empty;
        private bool hasWritePermissions { get; set; }
        [Inject] private IPermissionService PermissionService { get; set; }
        [Inject] private ISmartAPI SmartApi { get; set; }

        protected override async Task OnInitializedAsync()
        {
            try
            {
                // Must run first; the five list requests below use its MasterDataId.
                masterData = await SmartApi.MasterDataByFmeaIdAsync(FmeaId);

                legalReqList = (await SmartApi.MDLegalARegulatoryReqByMasterDataIdAsync(masterData.MasterDataId)).ToList();
                specialCharaList = (await SmartApi.MDSpecialCharacteristicByMasterDataIdAsync(masterData.MasterDataId)).ToList();
                interfaceList = (await SmartApi.MDInterfaceGETByMasterDataIdAsync(masterData.MasterDataId)).ToList();
                lessonsLearnd = (await SmartApi.MDLLComparableProductsGETByMasterDataIdAsync(masterData.MasterDataId)).ToList();
                resouceList = (await SmartApi.MDResourceByMasterDataIdAsync(masterData.MasterDataId)).ToList();

                // Ensures at least one lessons-learned record exists by posting an empty one for
                // this master data and re-fetching, so the section has a record to render.
                if (!lessonsLearnd.Any())
                {
                    await SmartApi.MDLLComparableProductsPOSTAsync(new FmeaMDLLComparableProductsDto() { MasterDataId = masterData.MasterDataId });
                    lessonsLearnd = (await SmartApi.MDLLComparableProductsGETByMasterDataIdAsync(masterData.MasterDataId)).ToList();
                }

                lessonsLearndCount = await SmartApi.LLComparableProductItemCountByMasterDataIdAsync(masterData.MasterDataId);

                hasWritePermissions = await PermissionService.HasPermissionAsync(PermissionLevelEnum.Write, PermissionEnum.MasterData);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            await base.OnInitializedAsync();
        }
    }
}
