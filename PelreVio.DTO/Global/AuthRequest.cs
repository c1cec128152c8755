namespace PelreVio.DTO.Global
{
    /// <summary>
    /// Base of the login requests; UserDto adds its own fields.
    /// </summary>
    public class AuthRequest
    {
    }
}
