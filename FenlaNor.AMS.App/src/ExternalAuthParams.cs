namespace FenlaNor.AMS.App
{
    /// <summary>
    /// How the user signs in: with the site's own accounts, or through an external identity
    /// provider (External, with the provider's tenant in TenantId).
    /// </summary>
    public class ExternalAuthParams
    {
        public bool External { get; set; }
        public string TenantId { get; set; }
    }
}
