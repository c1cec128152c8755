/*
 * Contract for one mode-to-cause link, implemented by NetworkLvl2Lvl3Dto.
 */
namespace PelreVio.DTO.Shared
{
    public interface INetworkLvl2Lvl3
    {
        int ID { get; set; }
        int FmeaId { get; set; }
        int Lvl2FailureModeId { get; set; }
        int Lvl3FailureCauseId { get; set; }
    }
}
