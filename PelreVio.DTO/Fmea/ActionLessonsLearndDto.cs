/*
 * A plain lessons-learned record that ActionDto.LessonsLearnd points to. It has no change
 * notification.
 */
namespace PelreVio.DTO.Fmea;

public class ActionLessonsLearndDto 
{
    public int Id { get; set; }
    public string? Type { get; set; }
    public string? LLNumber { get; set; }
    public string? FailureMode { get; set; }
}
