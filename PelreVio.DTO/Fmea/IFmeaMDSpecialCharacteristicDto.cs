/*
 * Contract implemented by FmeaMDSpecialCharacteristicDto, naming a special characteristic per
 * MasterDataId.
 */
namespace PelreVio.DTO.Fmea;
public interface IFmeaMDSpecialCharacteristicDto
{
    int SpecialCharacteristicId { get; set; }
    int MasterDataId { get; set; }
    string Name { get; set; }
    int? ParameterSpecialCharacteristicId { get; set; }
}
