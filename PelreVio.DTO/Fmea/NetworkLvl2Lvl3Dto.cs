/*
 * Links one level 2 failure mode to one level 3 failure cause within an FMEA; SeverityMax takes
 * lists of these.
 */
using PelreVio.DTO.Shared;


namespace PelreVio.DTO.Fmea
{
    public class NetworkLvl2Lvl3Dto : INetworkLvl2Lvl3
    {
        public int ID { get; set; }
        public int FmeaId { get; set; }
        public int Lvl2FailureModeId { get; set; }
        public int Lvl3FailureCauseId { get; set; }
    }
}
