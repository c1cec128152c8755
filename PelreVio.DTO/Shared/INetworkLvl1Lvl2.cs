/*
 * Contract for one effect-to-mode link, implemented by NetworkLvl1Lvl2Dto.
 */
namespace PelreVio.DTO.Shared
{
    public interface INetworkLvl1Lvl2
    {
        int ID { get; set; }
        int FmeaId { get; set; }
        int Lvl1FailureEffectId { get; set; }
        int Lvl2FailureModeId { get; set; }
    }
}
