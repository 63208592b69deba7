/*
 * Event data carrying the data access container, the external site and the password. The
 * constructor assigns all three, and each remains settable.
 */
using FenlaNor.AMS.App;
using FenlaNor.Central.Sync;
using System;

namespace AMSApp.Helpers
{
  public class SignInNewCompleteEventArgs : EventArgs
  {
    public DbAccessLayerContainer DALContainer { get; set; }
    public SiteReferenceExternal Site { get; set; }
    public string Password { get; set; }
    public SignInNewCompleteEventArgs(DbAccessLayerContainer dalContainer, SiteReferenceExternal site, string password)
    {
      Site = site;
      Password = password;
      DALContainer = dalContainer;
    }
  }
}
