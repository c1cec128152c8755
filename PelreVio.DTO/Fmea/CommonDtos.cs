/*
 * Enumerations shared by the FMEA transfer objects: process and function types, parameter
 * visibility and kinds, combinable FMEA modes, form line-break styles, action types and team
 * resource types.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.Extensions.Localization;

namespace PelreVio.DTO.Fmea;

public enum ProcessTypeDescriptionEnum
{
    Production = -401,
    Check = -402,
    Transport = -403,
    Stock = -404
}

public enum ParameterVisiblityEnum
{
    Invalid = 0,
    Global = 1,
    Company = 2,
    FMEA = 3
}

[Flags]
public enum FmeaModeEnum
{
    None = 0,
    PFMEA = 1,
    DFMEA = 2,
}

public enum FmeaFormLineBreaks
{
    None = 0,
    Html = 1,
    NewLine = 2
}

public enum ActionType
{
    Preventive = 1,
    Detection = 2,
}

public enum FunctionTypeEnum
{
    EndUser = 1,
    ShipToPlant = 2,
    InPlant = 3
}

public enum ResourceTypeEnum
{
    CoreTeam,
    ExtendedTeam
}

public enum ParameterTypeEnum
{
    Invalid = 0,
    Fmea5M = 1,
    /// <summary>
    /// Unnumbered members count on from the one before, so Rating is 2 and LessonsLearndType is 7;
    /// the explicit 8 and 14 match that running count.
    /// </summary>
    Rating,
    RiskLevel,
    Team,
    ProcessType,
    Status,
    LessonsLearndType,
    Specification = 8,
    MeasurementTechnique,
    Volume,
    Interval,
    ControlMethod,
    MeasuresIfNotOk,
    SpecialCharacteristics = 14,
}
