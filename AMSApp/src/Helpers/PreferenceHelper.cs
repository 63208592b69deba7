using System.Collections.Generic;
using System.Linq;

using AMSApp.ViewModels;

using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Settings pages over the signed-in user's preferences: each preference shows the value the
    /// user sees now (their own, else the role's, else the default), and saving writes the user's
    /// own rows, which the next sync uploads.
    /// </summary>
    public static class PreferenceHelper
    {
        /// <summary>
        /// The width a number entry takes on a settings row; other controls fill the row.
        /// </summary>
        private const double NumberControlWidth = 100d;

        /// <summary>
        /// One group named groupName with a row per known preference id, in the order given.
        /// </summary>
        public static DataSettingsViewModel GetDataSettingsViewModel(DbAccessLayerContainer dalContainer, string groupName, string title, List<int> preferenceIds)
        {
            var items = new List<ISettingItem>();
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                UserContext userContext = dalContainer.UserContext;
                foreach (int preferenceId in preferenceIds)
                {
                    Preference preference;
                    if (!PreferenceManager.TryGetParameter(preferenceId, out preference))
                        continue;
                    PersonPreference value;
                    switch (preference.Type)
                    {
                        case PreferenceType.Boolean:
                            value = PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, userContext.User, userContext.Role, userContext.RoleMembership, userContext.Region, (PreferenceBooleanIds)preferenceId);
                            break;
                        case PreferenceType.Int32:
                            value = PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, userContext.User, userContext.Role, userContext.RoleMembership, userContext.Region, (PreferenceInt32Ids)preferenceId);
                            break;
                        default:
                            value = PersonPreferenceDataAccess.FindPersonPreferenceOrDefault(dal, userContext.User, userContext.Role, userContext.RoleMembership, userContext.Region, (PreferenceStringIds)preferenceId);
                            break;
                    }
                    items.Add(new PreferenceSetting(new PreferenceItem(value, preference.Name, preference.Type)));
                }
            }
            var groups = new List<Grouping<string, ISettingItem>> { new Grouping<string, ISettingItem>(groupName, items) };
            return new DataSettingsViewModel(dalContainer, groups, title);
        }

        /// <summary>
        /// Writes each item's value as the user's own preference and queues the row for upload.
        /// </summary>
        public static void Save(DbAccessLayerContainer dalContainer, List<PreferenceItem> items)
        {
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                UserContext userContext = dalContainer.UserContext;
                foreach (PreferenceItem item in items)
                {
                    PersonPreference preference;
                    switch (item.Type)
                    {
                        case PreferenceType.Boolean:
                            preference = PersonPreferenceDataAccess.SetBooleanValue(dal, userContext.User, userContext.Role, userContext.RoleMembership, (PreferenceBooleanIds)item.Value, item.BooleanValue, userContext.User);
                            break;
                        case PreferenceType.Int32:
                            preference = PersonPreferenceDataAccess.SetInt32Value(dal, userContext.User, userContext.Role, userContext.RoleMembership, (PreferenceInt32Ids)item.Value, item.Int32Value, userContext.User);
                            break;
                        default:
                            preference = PersonPreferenceDataAccess.SetStringValue(dal, userContext.User, userContext.Role, userContext.RoleMembership, (PreferenceStringIds)item.Value, item.StringValue, userContext.User);
                            break;
                    }
                    SyncParams.WritePendingUpload(dal, preference.RecordData);
                }
            }
        }

        /// <summary>
        /// A fixed width for number preferences; -1 (not fixed) for the others and for unknown ids.
        /// </summary>
        public static double GetControlWidth(int preferenceId)
        {
            Preference preference;
            if (PreferenceManager.TryGetParameter(preferenceId, out preference) && preference.Type == PreferenceType.Int32)
                return NumberControlWidth;
            return -1d;
        }

        public static FPValueType PreferenceTypeToFPValueType(PreferenceType type)
        {
            switch (type)
            {
                case PreferenceType.Int32:
                    return FPValueType.Integer;
                case PreferenceType.String:
                    return FPValueType.String;
                default:
                    return FPValueType.Unknown;
            }
        }
    }
}
