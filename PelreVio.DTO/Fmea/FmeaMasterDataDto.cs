/*
 * A plain master-data header for one FMEA, keyed by MasterDataId and linked to the FMEA by FmeaId.
 * The dates are nullable, so a record can leave any of them unset.
 */
using System.ComponentModel.DataAnnotations;

namespace PelreVio.DTO.Fmea;

public class FmeaMasterDataDto
{
    public int MasterDataId { get; set; }
    public int FmeaId { get; set; }
    public string? PlantLocation { get; set; }
    public string? CustomerName { get; set; }
    public string? ModelYear { get; set; }
    public string? DrawingNo { get; set; }
    public DateTime? StartDate { get; set; }
    public DateTime? RevisionDate { get; set; }
    public string? CrossFunctionalTeam { get; set; }
    public string? PartNumber { get; set; }
    public int? ProcessResponsibilityId { get; set; }
    public string? ConfidentialityLevel { get; set; }
    public string? EngineeringStatus { get; set; }
    /// <summary>
    /// These five flags are non-nullable bools named after master-data sections. A record built
    /// without setting them reads all five as false.
    /// </summary>
    public bool LegalAndRegulatoryRequirementsEnabled { get; set; }
    public bool SpecialCharacteristicsEnabled { get; set; }
    public bool InterfacesEnabled { get; set; }
    public bool LessonsLearnedEnabled { get; set; }
    public bool ResourcesEnabled { get; set; }
    public DateTime? PlannedStartDate { get; set; }
    public DateTime? PlanningForToolingFacilitiesDate { get; set; }
    public DateTime? CompletionDate { get; set; }
}
