/*
 * A plain record of an id and a Sites text, held in the ActionDto.LessonsLearndTransfer list.
 */
namespace PelreVio.DTO.Fmea;

public class ActionLessonsLearndTransferDto 
{
    public int Id { get; set; }
    public string? Sites { get; set; }
}
