using AMSApp.DataAccess;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    public static class UpdatePasswordHelper
    {
        /// <summary>
        /// A refused grant means the stored sign-in is no longer good (Creds tells the user so);
        /// any other refusal has no known reason (Unknown, after which the app signs out).
        /// </summary>
        public static AppAuthenticationStatusCode Translate(TranslatedStatus status)
        {
            switch (status)
            {
                case TranslatedStatus.Success:
                    return AppAuthenticationStatusCode.Success;
                case TranslatedStatus.InvalidGrant:
                    return AppAuthenticationStatusCode.Creds;
                default:
                    return AppAuthenticationStatusCode.Unknown;
            }
        }
    }
}
