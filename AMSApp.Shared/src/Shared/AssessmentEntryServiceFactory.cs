using AMSApp.DataAccess;
using FenlaNor.AMS.App;

namespace AMSApp.Shared
{
    /// <summary>
    /// The service link of a signed-in user: the site's web API, called as that user (and, for an
    /// external sign-in, through its provider).
    /// </summary>
    public class AssessmentEntryServiceFactory : IAssessmentEntryServiceFactory
    {
        public IAssessmentEntryService Get(string siteUrl, PartialUserContext userContext, ExternalAuthParams externalAuthParams)
        {
            return new WebApiAssessmentEntryService(siteUrl, userContext, externalAuthParams);
        }
    }
}
