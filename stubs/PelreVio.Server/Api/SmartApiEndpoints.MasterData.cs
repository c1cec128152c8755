// Stand-in for the server's Smart API: an FMEA's master data and its sections.
using PelreVio.DTO.Fmea;
using PelreVio.Server.Data;

namespace PelreVio.Server.Api;

public static partial class SmartApiEndpoints
{
    private static void MapMasterData(RouteGroupBuilder api)
    {
        api.MapGet("MasterData/ByFmeaId/{fmeaId:int}", (int fmeaId, MemoryStore s) => Found(s.MasterData.Find(m => m.FmeaId == fmeaId)));
        api.MapPut("MasterData/{id:int}", (int id, FmeaMasterDataDto masterData, MemoryStore s) =>
        {
            masterData.MasterDataId = id;
            masterData.FmeaId = s.MasterData.Find(m => m.MasterDataId == id)?.FmeaId ?? masterData.FmeaId;
            return Replace(s.MasterData, m => m.MasterDataId == id, masterData);
        });

        api.MapGet("MDLegalARegulatoryReq/ByMasterDataId/{masterDataId:int}", (int masterDataId, MemoryStore s) => s.LegalRequirements.Where(r => r.MasterDataId == masterDataId).ToList());
        api.MapPost("MDLegalARegulatoryReq", (FmeaMDLegalReqDto item, MemoryStore s) =>
        {
            item.Id = s.NextId();
            return Add(s.LegalRequirements, item);
        });
        api.MapPut("MDLegalARegulatoryReq/{id:int}", (int id, FmeaMDLegalReqDto item, MemoryStore s) =>
        {
            item.Id = id;
            return Replace(s.LegalRequirements, r => r.Id == id, item);
        });
        api.MapDelete("MDLegalARegulatoryReq/{id:int}", (int id, MemoryStore s) => Remove(s.LegalRequirements, r => r.Id == id));

        api.MapGet("MDSpecialCharacteristic/ByMasterDataId/{masterDataId:int}", (int masterDataId, MemoryStore s) => s.SpecialCharacteristics.Where(c => c.MasterDataId == masterDataId).ToList());
        api.MapPost("MDSpecialCharacteristic", (FmeaMDSpecialCharacteristicDto item, MemoryStore s) =>
        {
            item.SpecialCharacteristicId = s.NextId();
            return Add(s.SpecialCharacteristics, item);
        });
        api.MapPut("MDSpecialCharacteristic/{id:int}", (int id, FmeaMDSpecialCharacteristicDto item, MemoryStore s) =>
        {
            item.SpecialCharacteristicId = id;
            return Replace(s.SpecialCharacteristics, c => c.SpecialCharacteristicId == id, item);
        });
        api.MapDelete("MDSpecialCharacteristic/{id:int}", (int id, MemoryStore s) => Remove(s.SpecialCharacteristics, c => c.SpecialCharacteristicId == id));

        api.MapGet("MDInterface/ByMasterDataId/{masterDataId:int}", (int masterDataId, MemoryStore s) => s.Interfaces.Where(i => i.MasterDataId == masterDataId).ToList());
        api.MapPost("MDInterface", (FmeaMDInterfaceDto item, MemoryStore s) =>
        {
            item.Id = s.NextId();
            return Add(s.Interfaces, item);
        });
        api.MapPut("MDInterface/{id:int}", (int id, FmeaMDInterfaceDto item, MemoryStore s) =>
        {
            item.Id = id;
            return Replace(s.Interfaces, i => i.Id == id, item);
        });
        api.MapDelete("MDInterface/{id:int}", (int id, MemoryStore s) => Remove(s.Interfaces, i => i.Id == id));

        api.MapGet("MDResource/ByMasterDataId/{masterDataId:int}", (int masterDataId, MemoryStore s) => s.Resources.Where(r => r.MasterDataId == masterDataId).ToList());
        api.MapPost("MDResource", (FmeaMDResourceDto item, MemoryStore s) =>
        {
            item.Id = s.NextId();
            return Add(s.Resources, item);
        });
        api.MapPut("MDResource/{id:int}", (int id, FmeaMDResourceDto item, MemoryStore s) =>
        {
            item.Id = id;
            return Replace(s.Resources, r => r.Id == id, item);
        });
        api.MapDelete("MDResource/{id:int}", (int id, MemoryStore s) => Remove(s.Resources, r => r.Id == id));

        api.MapGet("MDLLComparableProducts/ByMasterDataId/{masterDataId:int}", (int masterDataId, MemoryStore s) => s.ComparableProducts.Where(p => p.MasterDataId == masterDataId).ToList());
        api.MapPost("MDLLComparableProducts", (FmeaMDLLComparableProductsDto product, MemoryStore s) =>
        {
            product.Id = s.NextId();
            return Add(s.ComparableProducts, product);
        });
        api.MapPut("MDLLComparableProducts/{id:int}", (int id, FmeaMDLLComparableProductsDto product, MemoryStore s) =>
        {
            product.Id = id;
            return Replace(s.ComparableProducts, p => p.Id == id, product);
        });

        api.MapGet("LLComparableProductItem/ByMasterDataId/{masterDataId:int}", (int masterDataId, LessonsLearnedTypeEnum type, MemoryStore s) =>
            ComparableProductItems(s, masterDataId).Where(i => i.Type == type).ToList());
        api.MapGet("LLComparableProductItem/CountByMasterDataId/{masterDataId:int}", (int masterDataId, MemoryStore s) => ComparableProductItems(s, masterDataId).Count());
        api.MapPost("MDLLComparableProductItem", (FmeaMDLLComparableProductsItemDto item, MemoryStore s) =>
        {
            item.Id = s.NextId();
            return Add(s.ComparableProductItems, item);
        });
        api.MapPut("MDLLComparableProductItem/{id:int}", (int id, FmeaMDLLComparableProductsItemDto item, MemoryStore s) =>
        {
            item.Id = id;
            return Replace(s.ComparableProductItems, i => i.Id == id, item);
        });
        api.MapDelete("MDLLComparableProductItem/{id:int}", (int id, MemoryStore s) => Remove(s.ComparableProductItems, i => i.Id == id));
    }

    /// <summary>
    /// The items of all comparable products of one master data.
    /// </summary>
    private static IEnumerable<FmeaMDLLComparableProductsItemDto> ComparableProductItems(MemoryStore s, int masterDataId)
    {
        var productIds = s.ComparableProducts.Where(p => p.MasterDataId == masterDataId).Select(p => p.Id).ToHashSet();
        return s.ComparableProductItems.Where(i => productIds.Contains(i.LLComparableProductsId));
    }
}
