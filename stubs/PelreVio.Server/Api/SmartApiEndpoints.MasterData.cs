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

        MapSection(api, "MDLegalARegulatoryReq", s => s.LegalRequirements, r => r.MasterDataId, r => r.Id, (r, id) => r.Id = id);
        MapSection(api, "MDSpecialCharacteristic", s => s.SpecialCharacteristics, c => c.MasterDataId, c => c.SpecialCharacteristicId, (c, id) => c.SpecialCharacteristicId = id);
        MapSection(api, "MDInterface", s => s.Interfaces, i => i.MasterDataId, i => i.Id, (i, id) => i.Id = id);
        MapSection(api, "MDResource", s => s.Resources, r => r.MasterDataId, r => r.Id, (r, id) => r.Id = id);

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
    /// A master-data table: its rows by master data id, POST (assigns the id), PUT and DELETE.
    /// </summary>
    private static void MapSection<T>(RouteGroupBuilder api, string name, Func<MemoryStore, List<T>> rows, Func<T, int> masterDataIdOf, Func<T, int> idOf, Action<T, int> setId)
    {
        api.MapGet(name + "/ByMasterDataId/{masterDataId:int}", (int masterDataId, MemoryStore s) => rows(s).Where(r => masterDataIdOf(r) == masterDataId).ToList());
        api.MapPost(name, (T item, MemoryStore s) =>
        {
            setId(item, s.NextId());
            return Add(rows(s), item);
        });
        api.MapPut(name + "/{id:int}", (int id, T item, MemoryStore s) =>
        {
            setId(item, id);
            return Replace(rows(s), r => idOf(r) == id, item);
        });
        api.MapDelete(name + "/{id:int}", (int id, MemoryStore s) => Remove(rows(s), r => idOf(r) == id));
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
