namespace PelreVio.Domain.Resources
{
    /// <summary>
    /// Texts of the account validation messages, read through ErrorMessageResourceType.
    /// </summary>
    public static class AccountResource
    {
        public static string UsernameIsRequired => "The username is required.";
    }
}
