/*
 * Contract for one requirement text tied to a MasterDataId.
 */
namespace PelreVio.DTO.Fmea;

public interface IFmeaMDLegalReqDto
{
    int Id { get; set; }
    int MasterDataId { get; set; }
    string Requirement { get; set; }
}
