/*
 * Holds a level 1 failure effect row: a function, its type and effects, an Order, and a severity
 * validated to 1 to 10; a null severity passes the Range check.
 */
using System.ComponentModel.DataAnnotations;
using PelreVio.DTO.Shared;
using PelreVio.DTO.Shared.Interfaces;


namespace PelreVio.DTO.Fmea
{
    public class Lvl1FailureEffectDto : ILvl1FailureEffect, IOrder
    {
        public int Lvl1FailureEffectId { get; set; }
        public int FmeaId { get; set; }
        public int Order { get; set; }
        public string? Function { get; set; }
        public FunctionTypeEnum FunctionType { get; set; }
        public string? FailureEffects { get; set; }
        [Range(1, 10)]
        public int? Severity { get; set; }
    }
}
