/*
 * Event data carrying one site-to-role-members entry and the entered password. The constructor
 * sets both, and both stay settable afterwards.
 */
using System;
using AMSApp.DataAccess;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Sync;

namespace AMSApp.Helpers
{
  public class SignIn2EventArgs : EventArgs
  {
    public ServiceHelper.SiteToRoleMembers SiteToMembers { get; set; }
    public string Password { get; set; }
    public SignIn2EventArgs(ServiceHelper.SiteToRoleMembers siteToMembers, string password)
    {
      SiteToMembers = siteToMembers;
      Password = password;
    }
  }
}
