/*
 * Contract for a department's resource entry: core or extended team, meeting count, time per
 * meeting.
 */
namespace PelreVio.DTO.Fmea;
public interface IFmeaMDResourceDto
{
    int Id { get; set; }
    int MasterDataId { get; set; }
    ResourceTypeEnum ResourceType { get; set; }
    string Department { get; set; }
    int MeetingCount { get; set; }
    int TimePerMeeting { get; set; }
}
