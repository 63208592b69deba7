/*
 * Event data carrying an external site, a user context and a password. The constructor fills all
 * three, and all three stay settable.
 */
using System;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Sync;

namespace AMSApp.Helpers
{
  public class SignInEventArgs : EventArgs
  {
    public SiteReferenceExternal Site { get; set; }
    public UserContext UserContext { get; set; }
    public string Password { get; set; }
    public SignInEventArgs(SiteReferenceExternal site, UserContext userContext, string password)
    {
      Site = site;
      UserContext = userContext;
      Password = password;
    }
  }
}
