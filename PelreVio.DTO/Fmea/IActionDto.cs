/*
 * Contract for a change-notifying FMEA action: its preventive or detection text, responsible
 * person, dates, progress, occurrence and detection values, lessons learned data, and links to an
 * FMEA, a level 3 entry and another action.
 */
using System.ComponentModel;


namespace PelreVio.DTO.Fmea;

public interface IActionDto : INotifyPropertyChanged
{
    int Id { get; set; }
    int No { get; set; }
    ActionType Type { get; set; }
    string PreventiveAction { get; set; }
    string DetectionAction { get; set; }
    string ResponsiblePerson { get; set; }
    DateTime? TargetCompletionDate { get; set; }
    /// <summary>
    /// Status is a nullable double and CompletionDate is text, unlike the nullable DateTime
    /// TargetCompletionDate.
    /// </summary>
    double? Status { get; set; }
    string ActionTakenWithPointerToEvidence { get; set; }
    string CompletionDate { get; set; }
    int? Occurrence { get; set; }
    int? Detection { get; set; }
    string SpecialCharacteristic { get; set; }
    ActionLessonsLearndDto LessonsLearnd { get; set; }
    List<ActionLessonsLearndTransferDto> LessonsLearndTransfer { get; set; }
    int FmeaId { get; set; }
    int Level3Id { get; set; }
    int? ConnectedActionId { get; set; }
}
