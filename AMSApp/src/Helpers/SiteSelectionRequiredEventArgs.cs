/*
 * Event data carrying a collection of site-to-role-members entries, a password, the offline
 * application type and a version string. The constructor stores each argument as given.
 */
using System;
using System.Collections.Generic;
using AMSApp.DataAccess;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;
using FenlaNor.Central.Sync;

namespace AMSApp.Helpers
{
  public class SiteSelectionRequiredEventArgs : EventArgs
  {
    /// <summary>
    /// The collection reference is stored directly, so caller and handler share the same instance.
    /// </summary>
    public ICollection<ServiceHelper.SiteToRoleMembers> SiteToMembers { get; set; }
    public string Password { get; set; }
    public OfflineApplicationType AppType { get; set; }
    public string Version { get; set; }

    public SiteSelectionRequiredEventArgs(ICollection<ServiceHelper.SiteToRoleMembers> siteToMembers,
                                         string password,
                                         OfflineApplicationType appType,
                                         string version)
    {
      SiteToMembers = siteToMembers;
      Password = password;
      AppType = appType;
      Version = version;
    }
  }

}
