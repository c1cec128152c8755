/*
 * Contract for an external connection and product interface entry per MasterDataId.
 */
namespace PelreVio.DTO.Fmea;
public interface IFmeaMDInterfaceDto
{
    int Id { get; set; }
    int MasterDataId { get; set; }
    string ExternalConnection { get; set; }
    string ProductInterface { get; set; }
    string Responsible { get; set; }
}
