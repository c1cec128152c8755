/*
 * Links one level 1 failure effect to one level 2 failure mode within an FMEA.
 */
using PelreVio.DTO.Shared;


namespace PelreVio.DTO.Fmea
{
    public class NetworkLvl1Lvl2Dto : INetworkLvl1Lvl2
    {
        public int ID { get; set; }
        public int FmeaId { get; set; }
        public int Lvl1FailureEffectId { get; set; }
        public int Lvl2FailureModeId { get; set; }
    }
}
