/*
 * The transfer shape of an application user: identity fields, a validity window, login-tracking
 * values such as AccessFailedCount and LastLoginAttempt, and Companies as a list of ids. Password
 * is nullable, so a user can be sent without one.
 */
namespace PelreVio.DTO.Global
{
    public class ApplicationUserDto
    {
        public string Id { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string? Culture { get; set; }
        public int? TimeZone { get; set; }
        public int? BusinessCardId { get; set; }
        public DateTime? ValidityFrom { get; set; }
        public DateTime? ValidityTo { get; set; }
        public DateTime? LastPasswordChange { get; set; }
        public int AccessFailedCount { get; set; }
        public DateTime? LastLoginAttempt { get; set; }
        public List<int> Companies { get; set; }
        public bool ForcePasswordChange { get; set; }
        public string? Password { get; set; }
    }
}
