namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Makes the service link to a site for a signed-in user. The host registers it; externally
    /// signed-in users also pass the parameters of their sign-in.
    /// </summary>
    public interface IAssessmentEntryServiceFactory
    {
        IAssessmentEntryService Get(string siteUrl, PartialUserContext userContext, ExternalAuthParams externalAuthParams);
    }
}
