/*
 * Holds the user id and email restored from persisted state.
 */
namespace PelreVio.Client;

public class UserInfo
{
    public required string UserId { get; set; }
    public required string Email { get; set; }
}
