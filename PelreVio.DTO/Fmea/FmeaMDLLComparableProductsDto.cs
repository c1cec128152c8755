/*
 * A plain comparable-product entry with a product name and part number, tied to master data by
 * MasterDataId.
 */
namespace PelreVio.DTO.Fmea;

public class FmeaMDLLComparableProductsDto
{
    public int Id { get; set; }
    public int MasterDataId { get; set; }
    public string? ProductName { get; set; }
    public string? PartNumber { get; set; }
}
