/*
 * Contract for a level 1 failure effect row; Lvl1FailureEffectDto implements it and declares the
 * strings nullable.
 */
using PelreVio.DTO.Fmea;


namespace PelreVio.DTO.Shared
{
    public interface ILvl1FailureEffect
    {
        int Lvl1FailureEffectId { get; set; }
        int FmeaId { get; set; }
        int Order { get; set; }
        string Function { get; set; }
        FunctionTypeEnum FunctionType { get; set; }
        string FailureEffects { get; set; }
        int? Severity { get; set; }
    }
}
