namespace AMSApp.Helpers
{
    /// <summary>
    /// Whether a sync may start on the current network, and if not, why.
    /// </summary>
    public enum AllowSyncResult
    {
        Allow,
        NetworkUnavailable,
        NotAllowedOverMobileData
    }
}
