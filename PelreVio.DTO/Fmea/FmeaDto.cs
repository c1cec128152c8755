/*
 * FMEA header data. FmeaMode and CompanyId are nullable but marked Required, so a validator
 * rejects them, and Subject, when null.
 */
using System.ComponentModel.DataAnnotations;

namespace PelreVio.DTO.Fmea;

public class FmeaDto
{
    public int Id { get; set; }

    [Required]
    public string Subject { get; set; }

    public string? IdNumber { get; set; }

    [Required]
    public FmeaModeEnum? FmeaMode { get; set; }

    [Required]
    public int? CompanyId { get; set; }
    public int MasterDataId { get; set; }
}
