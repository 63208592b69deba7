namespace AMSApp.DataAccess
{
    /// <summary>
    /// The outcome of a token request, as the app tells it to the user.
    /// </summary>
    public enum TranslatedStatus
    {
        Success,
        Failure,
        InvalidGrant
    }
}
