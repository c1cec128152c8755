namespace PelreVio.Client
{
    using System = global::System;

    [System.CodeDom.Compiler.GeneratedCode("NSwag", "14.1.0.0 (NJsonSchema v11.0.2.0 (Newtonsoft.Json v13.0.0.0))")]
    public partial interface ISmartAPI
    {
        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ActionDto>> FmeaActionByFmeaIdAsync(int fmeaId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ActionDto>> FmeaActionByFmeaIdAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ActionDto>> FmeaActionsByFmeaIdsAsync(System.Collections.Generic.IEnumerable<int> fmeaIds);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ActionDto>> FmeaActionsByFmeaIdsAsync(System.Collections.Generic.IEnumerable<int> fmeaIds, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ActionDto>> FmeaActionByLvl3IdAsync(int lvl3Id);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ActionDto>> FmeaActionByLvl3IdAsync(int lvl3Id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ActionDto> FmeaActionGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ActionDto> FmeaActionGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task FmeaActionPUTAsync(int id, PelreVio.DTO.Fmea.ActionDto body);

        System.Threading.Tasks.Task FmeaActionPUTAsync(int id, PelreVio.DTO.Fmea.ActionDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task FmeaActionDELETEAsync(int id);

        System.Threading.Tasks.Task FmeaActionDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ActionDto> FmeaActionPOSTAsync(PelreVio.DTO.Fmea.ActionDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ActionDto> FmeaActionPOSTAsync(PelreVio.DTO.Fmea.ActionDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.CompanyDto>> CompanyAllAsync();

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.CompanyDto>> CompanyAllAsync(System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.CompanyDto> CompanyPOSTAsync(PelreVio.DTO.Global.CompanyDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.CompanyDto> CompanyPOSTAsync(PelreVio.DTO.Global.CompanyDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.CompanyDto> CompanyGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.CompanyDto> CompanyGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task CompanyPUTAsync(int id, PelreVio.DTO.Global.CompanyDto body);

        System.Threading.Tasks.Task CompanyPUTAsync(int id, PelreVio.DTO.Global.CompanyDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task CompanyDELETEAsync(int id);

        System.Threading.Tasks.Task CompanyDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.CompanyDto>> CompaniesByIdsAsync(System.Collections.Generic.IEnumerable<int> body);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.CompanyDto>> CompaniesByIdsAsync(System.Collections.Generic.IEnumerable<int> body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ControlPlanCollectionDto> ControlPlanParametersAsync(PelreVio.DTO.Fmea.FmeaModeEnum? fmeaType, int? fmeaId, int? companyId);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ControlPlanCollectionDto> ControlPlanParametersAsync(PelreVio.DTO.Fmea.FmeaModeEnum? fmeaType, int? fmeaId, int? companyId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaDto>> FmeaAllAsync();

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaDto>> FmeaAllAsync(System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaDto> FmeaPOSTAsync(PelreVio.DTO.Fmea.FmeaDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaDto> FmeaPOSTAsync(PelreVio.DTO.Fmea.FmeaDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaDto> FmeaGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaDto> FmeaGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task FmeaPUTAsync(int id, PelreVio.DTO.Fmea.FmeaDto body);

        System.Threading.Tasks.Task FmeaPUTAsync(int id, PelreVio.DTO.Fmea.FmeaDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task FmeaDELETEAsync(int id);

        System.Threading.Tasks.Task FmeaDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaFormLineDto>> FmeaFormGETAsync(int fmeaId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaFormLineDto>> FmeaFormGETAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaFormLineDto>> FmeaFormPOSTAsync(int fmeaId, PelreVio.DTO.Fmea.FmeaFormParameter body);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaFormLineDto>> FmeaFormPOSTAsync(int fmeaId, PelreVio.DTO.Fmea.FmeaFormParameter body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.LoginLogDto>> LoginLogAsync(string userId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.LoginLogDto>> LoginLogAsync(string userId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.Lvl1FailureEffectDto>> Lvl1FailureEffectByFmeaIdAsync(int fmeaId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.Lvl1FailureEffectDto>> Lvl1FailureEffectByFmeaIdAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl1FailureEffectDto> Lvl1FailureEffectGETAsync(int lvl1FailureEffectId);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl1FailureEffectDto> Lvl1FailureEffectGETAsync(int lvl1FailureEffectId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task Lvl1FailureEffectPUTAsync(int lvl1FailureEffectId, PelreVio.DTO.Fmea.Lvl1FailureEffectDto body);

        System.Threading.Tasks.Task Lvl1FailureEffectPUTAsync(int lvl1FailureEffectId, PelreVio.DTO.Fmea.Lvl1FailureEffectDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl1FailureEffectDto> Lvl1FailureEffectPOSTAsync(PelreVio.DTO.Fmea.Lvl1FailureEffectDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl1FailureEffectDto> Lvl1FailureEffectPOSTAsync(PelreVio.DTO.Fmea.Lvl1FailureEffectDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task Lvl1FailureEffectDELETEAsync(int id);

        System.Threading.Tasks.Task Lvl1FailureEffectDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.Lvl2FailureModeDto>> Lvl2FailureModeByFmeaIdAsync(int fmeaId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.Lvl2FailureModeDto>> Lvl2FailureModeByFmeaIdAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl2FailureModeDto> Lvl2FailureModeGETAsync(int lvl2FailureModeId);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl2FailureModeDto> Lvl2FailureModeGETAsync(int lvl2FailureModeId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task Lvl2FailureModePUTAsync(int lvl2FailureModeId, PelreVio.DTO.Fmea.Lvl2FailureModeDto body);

        System.Threading.Tasks.Task Lvl2FailureModePUTAsync(int lvl2FailureModeId, PelreVio.DTO.Fmea.Lvl2FailureModeDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl2FailureModeDto> Lvl2FailureModePOSTAsync(PelreVio.DTO.Fmea.Lvl2FailureModeDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl2FailureModeDto> Lvl2FailureModePOSTAsync(PelreVio.DTO.Fmea.Lvl2FailureModeDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task Lvl2FailureModeDELETEAsync(int id);

        System.Threading.Tasks.Task Lvl2FailureModeDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.Lvl3FailureCauseDto>> Lvl3FailureCauseByFmeaIdAsync(int fmeaId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.Lvl3FailureCauseDto>> Lvl3FailureCauseByFmeaIdAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.Lvl3FailureCauseDto>> Lvl3FailureCausesByFmeaIdsAsync(System.Collections.Generic.IEnumerable<int> fmeaIds);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.Lvl3FailureCauseDto>> Lvl3FailureCausesByFmeaIdsAsync(System.Collections.Generic.IEnumerable<int> fmeaIds, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.Lvl3FailureCauseSeverityDto>> Lvl3FailureCauseHighestLvl1SeverityAsync(System.Collections.Generic.IEnumerable<int> lvl3Ids);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.Lvl3FailureCauseSeverityDto>> Lvl3FailureCauseHighestLvl1SeverityAsync(System.Collections.Generic.IEnumerable<int> lvl3Ids, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl3FailureCauseDto> Lvl3FailureCauseGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl3FailureCauseDto> Lvl3FailureCauseGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task Lvl3FailureCausePUTAsync(int id, PelreVio.DTO.Fmea.Lvl3FailureCauseDto body);

        System.Threading.Tasks.Task Lvl3FailureCausePUTAsync(int id, PelreVio.DTO.Fmea.Lvl3FailureCauseDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task Lvl3FailureCauseDELETEAsync(int id);

        System.Threading.Tasks.Task Lvl3FailureCauseDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl3FailureCauseDto> Lvl3FailureCausePOSTAsync(PelreVio.DTO.Fmea.Lvl3FailureCauseDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.Lvl3FailureCauseDto> Lvl3FailureCausePOSTAsync(PelreVio.DTO.Fmea.Lvl3FailureCauseDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMasterDataDto> MasterDataByFmeaIdAsync(int fmeaId);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMasterDataDto> MasterDataByFmeaIdAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMasterDataDto> MasterDataGETAsync(int masterDataId);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMasterDataDto> MasterDataGETAsync(int masterDataId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MasterDataPUTAsync(int masterDataId, PelreVio.DTO.Fmea.FmeaMasterDataDto body);

        System.Threading.Tasks.Task MasterDataPUTAsync(int masterDataId, PelreVio.DTO.Fmea.FmeaMasterDataDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.MaxPermission>> MaxPermissionAsync();

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.MaxPermission>> MaxPermissionAsync(System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDInterfaceDto>> MDInterfaceGETByMasterDataIdAsync(int masterDataId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDInterfaceDto>> MDInterfaceGETByMasterDataIdAsync(int masterDataId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDInterfaceDto> MDInterfaceGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDInterfaceDto> MDInterfaceGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDInterfacePUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDInterfaceDto body);

        System.Threading.Tasks.Task MDInterfacePUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDInterfaceDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDInterfaceDELETEAsync(int id);

        System.Threading.Tasks.Task MDInterfaceDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDInterfaceDto> MDInterfacePOSTAsync(PelreVio.DTO.Fmea.FmeaMDInterfaceDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDInterfaceDto> MDInterfacePOSTAsync(PelreVio.DTO.Fmea.FmeaMDInterfaceDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDLegalReqDto>> MDLegalARegulatoryReqByMasterDataIdAsync(int masterDataId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDLegalReqDto>> MDLegalARegulatoryReqByMasterDataIdAsync(int masterDataId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLegalReqDto> MDLegalARegulatoryReqGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLegalReqDto> MDLegalARegulatoryReqGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDLegalARegulatoryReqPUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDLegalReqDto body);

        System.Threading.Tasks.Task MDLegalARegulatoryReqPUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDLegalReqDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDLegalARegulatoryReqDELETEAsync(int id);

        System.Threading.Tasks.Task MDLegalARegulatoryReqDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLegalReqDto> MDLegalARegulatoryReqPOSTAsync(PelreVio.DTO.Fmea.FmeaMDLegalReqDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLegalReqDto> MDLegalARegulatoryReqPOSTAsync(PelreVio.DTO.Fmea.FmeaMDLegalReqDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsItemDto>> LLComparableProductItemGETByMasterDataIdAsync(int masterDataId, PelreVio.DTO.Fmea.LessonsLearnedTypeEnum type);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsItemDto>> LLComparableProductItemGETByMasterDataIdAsync(int masterDataId, PelreVio.DTO.Fmea.LessonsLearnedTypeEnum type, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<int> LLComparableProductItemCountByMDIdAndTypeAsync(int masterDataId, PelreVio.DTO.Fmea.LessonsLearnedTypeEnum type);

        System.Threading.Tasks.Task<int> LLComparableProductItemCountByMDIdAndTypeAsync(int masterDataId, PelreVio.DTO.Fmea.LessonsLearnedTypeEnum type, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<int> LLComparableProductItemCountByMasterDataIdAsync(int masterDataId);

        System.Threading.Tasks.Task<int> LLComparableProductItemCountByMasterDataIdAsync(int masterDataId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsItemDto> MDLLComparableProductItemGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsItemDto> MDLLComparableProductItemGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDLLComparableProductItemPUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDLLComparableProductsItemDto body);

        System.Threading.Tasks.Task MDLLComparableProductItemPUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDLLComparableProductsItemDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDLLComparableProductItemDELETEAsync(int id);

        System.Threading.Tasks.Task MDLLComparableProductItemDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsItemDto> MDLLComparableProductItemPOSTAsync(PelreVio.DTO.Fmea.FmeaMDLLComparableProductsItemDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsItemDto> MDLLComparableProductItemPOSTAsync(PelreVio.DTO.Fmea.FmeaMDLLComparableProductsItemDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsDto>> MDLLComparableProductsGETByMasterDataIdAsync(int masterDataId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsDto>> MDLLComparableProductsGETByMasterDataIdAsync(int masterDataId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsDto> MDLLComparableProductsGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsDto> MDLLComparableProductsGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDLLComparableProductsPUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDLLComparableProductsDto body);

        System.Threading.Tasks.Task MDLLComparableProductsPUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDLLComparableProductsDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDLLComparableProductsDELETEAsync(int id);

        System.Threading.Tasks.Task MDLLComparableProductsDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsDto> MDLLComparableProductsPOSTAsync(PelreVio.DTO.Fmea.FmeaMDLLComparableProductsDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDLLComparableProductsDto> MDLLComparableProductsPOSTAsync(PelreVio.DTO.Fmea.FmeaMDLLComparableProductsDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDResourceDto>> MDResourceByMasterDataIdAsync(int masterDataId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDResourceDto>> MDResourceByMasterDataIdAsync(int masterDataId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDResourceDto> MDResourceGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDResourceDto> MDResourceGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDResourcePUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDResourceDto body);

        System.Threading.Tasks.Task MDResourcePUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDResourceDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDResourceDELETEAsync(int id);

        System.Threading.Tasks.Task MDResourceDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDResourceDto> MDResourcePOSTAsync(PelreVio.DTO.Fmea.FmeaMDResourceDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDResourceDto> MDResourcePOSTAsync(PelreVio.DTO.Fmea.FmeaMDResourceDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDSpecialCharacteristicDto>> MDSpecialCharacteristicByMasterDataIdAsync(int masterDataId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.FmeaMDSpecialCharacteristicDto>> MDSpecialCharacteristicByMasterDataIdAsync(int masterDataId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDSpecialCharacteristicDto> MDSpecialCharacteristicGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDSpecialCharacteristicDto> MDSpecialCharacteristicGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDSpecialCharacteristicPUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDSpecialCharacteristicDto body);

        System.Threading.Tasks.Task MDSpecialCharacteristicPUTAsync(int id, PelreVio.DTO.Fmea.FmeaMDSpecialCharacteristicDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task MDSpecialCharacteristicDELETEAsync(int id);

        System.Threading.Tasks.Task MDSpecialCharacteristicDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDSpecialCharacteristicDto> MDSpecialCharacteristicPOSTAsync(PelreVio.DTO.Fmea.FmeaMDSpecialCharacteristicDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.FmeaMDSpecialCharacteristicDto> MDSpecialCharacteristicPOSTAsync(PelreVio.DTO.Fmea.FmeaMDSpecialCharacteristicDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.NetworkLvl1Lvl2Dto>> NetworkLvl1Lvl2ByFmeaIdAsync(int fmeaId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.NetworkLvl1Lvl2Dto>> NetworkLvl1Lvl2ByFmeaIdAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.NetworkLvl1Lvl2Dto> NetworkLvl1Lvl2GETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.NetworkLvl1Lvl2Dto> NetworkLvl1Lvl2GETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task NetworkLvl1Lvl2PUTAsync(int id, PelreVio.DTO.Fmea.NetworkLvl1Lvl2Dto body);

        System.Threading.Tasks.Task NetworkLvl1Lvl2PUTAsync(int id, PelreVio.DTO.Fmea.NetworkLvl1Lvl2Dto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task NetworkLvl1Lvl2DELETEAsync(int id);

        System.Threading.Tasks.Task NetworkLvl1Lvl2DELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.NetworkLvl1Lvl2Dto> NetworkLvl1Lvl2POSTAsync(PelreVio.DTO.Fmea.NetworkLvl1Lvl2Dto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.NetworkLvl1Lvl2Dto> NetworkLvl1Lvl2POSTAsync(PelreVio.DTO.Fmea.NetworkLvl1Lvl2Dto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.NetworkLvl2Lvl3Dto>> NetworkLvl2Lvl3ByFmeaIdAsync(int fmeaId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.NetworkLvl2Lvl3Dto>> NetworkLvl2Lvl3ByFmeaIdAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.NetworkLvl2Lvl3Dto> NetworkLvl2Lvl3GETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.NetworkLvl2Lvl3Dto> NetworkLvl2Lvl3GETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task NetworkLvl2Lvl3PUTAsync(int id, PelreVio.DTO.Fmea.NetworkLvl2Lvl3Dto body);

        System.Threading.Tasks.Task NetworkLvl2Lvl3PUTAsync(int id, PelreVio.DTO.Fmea.NetworkLvl2Lvl3Dto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task NetworkLvl2Lvl3DELETEAsync(int id);

        System.Threading.Tasks.Task NetworkLvl2Lvl3DELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.NetworkLvl2Lvl3Dto> NetworkLvl2Lvl3POSTAsync(PelreVio.DTO.Fmea.NetworkLvl2Lvl3Dto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.NetworkLvl2Lvl3Dto> NetworkLvl2Lvl3POSTAsync(PelreVio.DTO.Fmea.NetworkLvl2Lvl3Dto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ParameterDto>> ParameterAllAsync(PelreVio.DTO.Fmea.ParameterTypeEnum? type, PelreVio.DTO.Fmea.FmeaModeEnum? fmeaType, int? fmeaId, int? companyId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ParameterDto>> ParameterAllAsync(PelreVio.DTO.Fmea.ParameterTypeEnum? type, PelreVio.DTO.Fmea.FmeaModeEnum? fmeaType, int? fmeaId, int? companyId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterDto> ParameterPOSTAsync(PelreVio.DTO.Fmea.ParameterCreateDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterDto> ParameterPOSTAsync(PelreVio.DTO.Fmea.ParameterCreateDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterDto> ParameterGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterDto> ParameterGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task ParameterPUTAsync(int id, PelreVio.DTO.Fmea.ParameterDto body);

        System.Threading.Tasks.Task ParameterPUTAsync(int id, PelreVio.DTO.Fmea.ParameterDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task ParameterDELETEAsync(int id);

        System.Threading.Tasks.Task ParameterDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ParameterLinkDto>> ParameterLinkAllAsync(PelreVio.DTO.Fmea.ParameterTypeEnum? type, PelreVio.DTO.Fmea.FmeaModeEnum? fmeaType, int? fmeaId, int? companyId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ParameterLinkDto>> ParameterLinkAllAsync(PelreVio.DTO.Fmea.ParameterTypeEnum? type, PelreVio.DTO.Fmea.FmeaModeEnum? fmeaType, int? fmeaId, int? companyId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterLinkDto> ParameterLinkPOSTAsync(PelreVio.DTO.Fmea.ParameterLinkDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterLinkDto> ParameterLinkPOSTAsync(PelreVio.DTO.Fmea.ParameterLinkDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterLinkDto> ParameterLinkGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterLinkDto> ParameterLinkGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task ParameterLinkPUTAsync(int id, PelreVio.DTO.Fmea.ParameterLinkDto body);

        System.Threading.Tasks.Task ParameterLinkPUTAsync(int id, PelreVio.DTO.Fmea.ParameterLinkDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task ParameterLinkDELETEAsync(int id, bool? deleteParameter);

        System.Threading.Tasks.Task ParameterLinkDELETEAsync(int id, bool? deleteParameter, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterCollectionDto> ParametersAsync(PelreVio.DTO.Fmea.FmeaModeEnum? fmeaType, int? fmeaId, int? companyId);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterCollectionDto> ParametersAsync(PelreVio.DTO.Fmea.FmeaModeEnum? fmeaType, int? fmeaId, int? companyId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterCollectionDto> ParametersByFmeaIdAsync(int fmeaId);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ParameterCollectionDto> ParametersByFmeaIdAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.PermissionDto>> PermissionAllAsync();

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.PermissionDto>> PermissionAllAsync(System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.PermissionDto> PermissionAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.PermissionDto> PermissionAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ProcessFlowItemDto>> ProcessFlowGETByFmeaIdAsync(int fmeaId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ProcessFlowItemDto>> ProcessFlowGETByFmeaIdAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ProcessFlowItemDto>> ProcessFlowGETByFmeaIdsAsync(System.Collections.Generic.IEnumerable<int> fmeaIds);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.ProcessFlowItemDto>> ProcessFlowGETByFmeaIdsAsync(System.Collections.Generic.IEnumerable<int> fmeaIds, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ProcessFlowItemDto> ProcessFlowGETAsync(int processFlowId);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ProcessFlowItemDto> ProcessFlowGETAsync(int processFlowId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task ProcessFlowPUTAsync(int processFlowId, PelreVio.DTO.Fmea.ProcessFlowItemDto body);

        System.Threading.Tasks.Task ProcessFlowPUTAsync(int processFlowId, PelreVio.DTO.Fmea.ProcessFlowItemDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task ProcessFlowPUTByFmeaIdAsync(int fmeaId, System.Collections.Generic.IEnumerable<PelreVio.DTO.Fmea.ProcessFlowItemDto> body);

        System.Threading.Tasks.Task ProcessFlowPUTByFmeaIdAsync(int fmeaId, System.Collections.Generic.IEnumerable<PelreVio.DTO.Fmea.ProcessFlowItemDto> body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ProcessFlowItemDto> ProcessFlowPOSTAsync(PelreVio.DTO.Fmea.ProcessFlowItemDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.ProcessFlowItemDto> ProcessFlowPOSTAsync(PelreVio.DTO.Fmea.ProcessFlowItemDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task ProcessFlowDELETEAsync(int id);

        System.Threading.Tasks.Task ProcessFlowDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.RoleDto>> RoleAllAsync();

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.RoleDto>> RoleAllAsync(System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RoleDto> RolePOSTAsync(PelreVio.DTO.Global.RoleDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RoleDto> RolePOSTAsync(PelreVio.DTO.Global.RoleDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RoleDto> RoleGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RoleDto> RoleGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task RolePUTAsync(int id, PelreVio.DTO.Global.RoleDto body);

        System.Threading.Tasks.Task RolePUTAsync(int id, PelreVio.DTO.Global.RoleDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task RoleDELETEAsync(int id);

        System.Threading.Tasks.Task RoleDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.RolePermissionDto>> RolePermissionAllAsync(int? roleId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.RolePermissionDto>> RolePermissionAllAsync(int? roleId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RolePermissionDto> RolePermissionPOSTAsync(PelreVio.DTO.Global.RolePermissionDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RolePermissionDto> RolePermissionPOSTAsync(PelreVio.DTO.Global.RolePermissionDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RolePermissionDto> RolePermissionGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RolePermissionDto> RolePermissionGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task RolePermissionPUTAsync(int id, PelreVio.DTO.Global.RolePermissionDto body);

        System.Threading.Tasks.Task RolePermissionPUTAsync(int id, PelreVio.DTO.Global.RolePermissionDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task RolePermissionDELETEAsync(int id);

        System.Threading.Tasks.Task RolePermissionDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.RoleUserDto>> RoleUserAllAsync(int? companyId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.RoleUserDto>> RoleUserAllAsync(int? companyId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RoleUserDto> RoleUserPOSTAsync(PelreVio.DTO.Global.RoleUserDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RoleUserDto> RoleUserPOSTAsync(PelreVio.DTO.Global.RoleUserDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.RoleUserDto>> RoleUserByUserIdAsync(string userId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.RoleUserDto>> RoleUserByUserIdAsync(string userId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RoleUserDto> RoleUserGETAsync(int id);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.RoleUserDto> RoleUserGETAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task RoleUserPUTAsync(int id, PelreVio.DTO.Global.RoleUserDto body);

        System.Threading.Tasks.Task RoleUserPUTAsync(int id, PelreVio.DTO.Global.RoleUserDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task RoleUserDELETEAsync(int id);

        System.Threading.Tasks.Task RoleUserDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.SmartControlPlanDto>> SmartControlByFmeaIdAsync(int fmeaId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.SmartControlPlanDto>> SmartControlByFmeaIdAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.SmartControlPlanDto> SmartControlPlanGETAsync(int smartControlPlanId);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.SmartControlPlanDto> SmartControlPlanGETAsync(int smartControlPlanId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task SmartControlPlanPUTAsync(int smartControlPlanId, PelreVio.DTO.Fmea.SmartControlPlanDto body);

        System.Threading.Tasks.Task SmartControlPlanPUTAsync(int smartControlPlanId, PelreVio.DTO.Fmea.SmartControlPlanDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.SmartControlPlanDto> SmartControlPlanPOSTAsync(PelreVio.DTO.Fmea.SmartControlPlanDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.SmartControlPlanDto> SmartControlPlanPOSTAsync(PelreVio.DTO.Fmea.SmartControlPlanDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task SmartControlPlanDELETEAsync(int id);

        System.Threading.Tasks.Task SmartControlPlanDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.SmartViewConfigDto>> SmartViewConfigByFmeaAsync(int fmeaId);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Fmea.SmartViewConfigDto>> SmartViewConfigByFmeaAsync(int fmeaId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.SmartViewConfigDto> SmartViewConfigGETAsync(int smartViewConfigId);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.SmartViewConfigDto> SmartViewConfigGETAsync(int smartViewConfigId, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task SmartViewConfigPUTAsync(int smartViewConfigId, PelreVio.DTO.Fmea.SmartViewConfigDto body);

        System.Threading.Tasks.Task SmartViewConfigPUTAsync(int smartViewConfigId, PelreVio.DTO.Fmea.SmartViewConfigDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.SmartViewConfigDto> SmartViewConfigPOSTAsync(PelreVio.DTO.Fmea.SmartViewConfigDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Fmea.SmartViewConfigDto> SmartViewConfigPOSTAsync(PelreVio.DTO.Fmea.SmartViewConfigDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task SmartViewConfigDELETEAsync(int id);

        System.Threading.Tasks.Task SmartViewConfigDELETEAsync(int id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.ApplicationUserDto>> UserAllAsync();

        System.Threading.Tasks.Task<System.Collections.Generic.ICollection<PelreVio.DTO.Global.ApplicationUserDto>> UserAllAsync(System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.ApplicationUserDto> UserPOSTAsync(PelreVio.DTO.Global.ApplicationUserDto body);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.ApplicationUserDto> UserPOSTAsync(PelreVio.DTO.Global.ApplicationUserDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.ApplicationUserDto> UserGETAsync(string id);

        System.Threading.Tasks.Task<PelreVio.DTO.Global.ApplicationUserDto> UserGETAsync(string id, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task UserPUTAsync(string id, PelreVio.DTO.Global.ApplicationUserDto body);

        System.Threading.Tasks.Task UserPUTAsync(string id, PelreVio.DTO.Global.ApplicationUserDto body, System.Threading.CancellationToken cancellationToken);

        System.Threading.Tasks.Task UserDELETEAsync(string id);

        System.Threading.Tasks.Task UserDELETEAsync(string id, System.Threading.CancellationToken cancellationToken);
    }
}
