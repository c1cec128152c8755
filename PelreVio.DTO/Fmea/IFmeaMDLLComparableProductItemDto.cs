/*
 * Defines lessons learned types numbered 1 to 4 and a change-notifying contract pairing a failure
 * effect and mode with a decimal count.
 */
using System.ComponentModel;


namespace PelreVio.DTO.Fmea;

public enum LessonsLearnedTypeEnum
{
    CustomerComplaint=1,
    WarrantyCases,
    Scrap,
    Rework
}
public interface IFmeaMDLLComparableProductsItemDto : INotifyPropertyChanged
{
    int Id { get; set; }
    int LLComparableProductsId { get; set; }
    LessonsLearnedTypeEnum Type { get; set; }
    string FailureEffect { get; set; }
    string FailureMode { get; set; }
    decimal Count { get; set; }
}
