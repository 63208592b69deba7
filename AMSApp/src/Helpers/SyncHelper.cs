/*
 * Decides whether a user-started sync may run, using network reachability and the person's
 * mobile-data preference. When it may, it runs a health-data sync if allowed and then queues a
 * full sync; otherwise it shows an alert explaining why not. It also turns per-table sync results
 * into readable failure text and reacts to authentication status codes. Expired passwords are
 * handled by bridging the new-password view model's Success and Cancel events into an awaitable
 * result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AMSApp.Helpers.Interfaces;
using AMSApp.ViewModels;
using FenlaNor.AMS.App;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using FenlaNor.AMS.Xamarin.Core;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

namespace AMSApp.Helpers
{
    public class SyncHelper
    {
        /// <summary>
        /// Maps a table to a localized display label for sync messages.
        /// </summary>
        public static string GetTableName(DbTable table, IAMSStrings amsStrings)
        {
            // Any table without a case below keeps this value, and GetFailedRowText compares
            // against it to set that table's failures aside.
            string tableName = amsStrings.Unspecified;

            switch (table)
            {
                case DbTable.Notification:
                    tableName = amsStrings.Notification;
                    break;
                case DbTable.Assessment:
                    tableName = amsStrings.Assessment;
                    break;
                case DbTable.PersonPreference:
                    tableName = amsStrings.Preferences;
                    break;
                case DbTable.SCPersonSession:
                    tableName = amsStrings.Session;
                    break;
                case DbTable.PersonScheduleItem:
                    tableName = "Schedule Item";
                    break;
                case DbTable.DeleteQueue:
                    tableName = amsStrings.Delete;
                    break;
            }

            return tableName;
        }

        /// <summary>
        /// Builds one message per table with failures: the count, the table label, singular or
        /// plural error word, then each distinct error message on its own line. For example, two
        /// failed Assessment rows that both say "Timeout" give the count 2, the Assessment label,
        /// the plural word and one "Timeout" line.
        /// </summary>
        public static IEnumerable<string> GetFailedRowText(DbSyncResults results, IAMSStrings amsStrings)
        {
            
            List<string> failedRows = new List<string>();
            // Each unspecified table overwrites this, so only the last such table's text is kept.
            string unspecifiedErrors = string.Empty;
            foreach (DbTableSyncResults us in results.Tables)
            {
                if (us.FailedRows.Count > 0)
                {
                    var tableName = GetTableName((DbTable)us.TableIndex, amsStrings);

                    string str = us.FailedRows.Count.ToString() + " " + tableName + " " + (us.FailedRows.Count == 1 ? amsStrings.Error : amsStrings.Errors);
                    // Distinct drops repeated messages, so the same error from many rows appears
                    // once.
                    foreach (string str1 in us.FailedRows.Select(x => x.ErrorMessage).Distinct().ToList())
                    {
                        str = str + "\n" + str1;
                    }

                    if (tableName == amsStrings.Unspecified)
                    {
                        unspecifiedErrors = str;
                    }
                    else
                    {
                        failedRows.Add(str);
                    }
                }
            }

            // Text for unspecified tables is returned only when no known table failed; otherwise
            // it is dropped.
            if (failedRows.Count == 0 && !string.IsNullOrEmpty(unspecifiedErrors))
            {
                failedRows.Add(unspecifiedErrors);
            }

            return failedRows;
        }

        /// <summary>
        /// Syncs the default fetch tables and discards whether the sync was queued.
        /// </summary>
        public static async Task Sync(
            DbAccessLayerContainer dalContainer,
            IReachability reachability,
            IDialog dialog,
            IAMSStrings amsStrings)
        {
            await Sync(dalContainer, reachability, dialog, amsStrings, DbAccessLayerContainer.GetFetchTables());
        }

        /// <summary>
        /// Returns true only when a sync was queued. Every other path shows an alert and returns
        /// false: a sync already in progress, no network, or mobile data not allowed.
        /// </summary>
        public static async Task<bool> Sync(
            DbAccessLayerContainer dalContainer,
            IReachability reachability,
            IDialog dialog,
            IAMSStrings amsStrings,
            DbTable[] fetchTables)
        {
            AllowSyncResult result;
            SiteParametersContext store;
            // The data access layer is opened only long enough to read the preference and the
            // store, so it is closed before any dialog is awaited.
            using (IAppDataAccess dal = dalContainer.OpenDAL())
            {
                result = GetAllowSync(reachability, new PersonPreferenceHelper(dal, dalContainer.UserContext));
                store = dalContainer.UserContext.GetStore();
            }
            switch (result)
            {
                case AllowSyncResult.Allow:
                    {
                        if (dalContainer.IsSyncInProgress)
                        {
                            await dialog.DisplayAlert(amsStrings.SyncInProgress, amsStrings.PleaseWaitUntilTheSyncProcessHasCompleted, amsStrings.OK);
                        }
                        else
                        {
                            // Health data syncs first and is awaited, so it finishes before the
                            // general sync is queued.
                            var platformApp = Resolver.Resolve<IPlatformApp>();
                            if (platformApp != null && 
                                ManageHealthDataViewModel.CanSyncHealthData(dalContainer, platformApp, store))
                            {
                                await ManageHealthDataViewModel.RunSyncHealthData(dalContainer, Resolver.Resolve<IHealthKitHelper>(), platformApp);
                            }
                            SyncParams syncParams;
                            using (IAppDataAccess dal = dalContainer.OpenDAL())
                            {
                                syncParams = SyncParams.GetSyncAllSyncParams(dal);
                            }
                            // Overrides the default fetch list so the caller can limit which
                            // tables are fetched.
                            syncParams.FetchTables = fetchTables;
                            // Queues the sync rather than running it, so this returns once the
                            // message is enqueued.
                            await SyncQueue.EnqueueMessage(syncParams, true, dalContainer, SyncContext.AppForeground);
                            return true;
                        }
                        break;
                    }
                case AllowSyncResult.NetworkUnavailable:
                    {
                        await dialog.DisplayAlert(amsStrings.NoNetworkConnection, amsStrings.PleaseMakeSureYoureConnectedToAWiFiOrMobileNetwork, amsStrings.OK);
                        break;
                    }
                case AllowSyncResult.NotAllowedOverMobileData:
                    {
                        await dialog.DisplayAlert(amsStrings.ServiceUnavailable, amsStrings.UnableToSyncOverMobileData, amsStrings.OK);
                        break;
                    }
            }
            return false;
        }

        /// <summary>
        /// Starts from NetworkUnavailable, which is kept when there is no network, the internet is
        /// not reachable, or the status is neither WiFi nor carrier data. WiFi always allows a
        /// sync; carrier data allows it only when AppEnableSyncOverMobileData is set, else it gives
        /// NotAllowedOverMobileData.
        /// </summary>
        public static AllowSyncResult GetAllowSync(IReachability reachability, IPersonPreferenceHelper prefs)
        {
            AllowSyncResult result = AllowSyncResult.NetworkUnavailable;
            if (reachability.IsNetworkAvailable)
            {
                if (reachability.InternetConnectionStatus != NetworkStatus.NotReachable)
                {
                    if (reachability.InternetConnectionStatus == NetworkStatus.ReachableViaWiFiNetwork)
                    {
                        result = AllowSyncResult.Allow;
                    }
                    else if (reachability.InternetConnectionStatus == NetworkStatus.ReachableViaCarrierDataNetwork)
                    {
                        result = prefs.GetBoolean(PreferenceBooleanIds.AppEnableSyncOverMobileData) ? AllowSyncResult.Allow : AllowSyncResult.NotAllowedOverMobileData;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Bad credentials show an error alert, and only if a dialog is supplied. An expired
        /// password opens the new-password form. Success does nothing. Any other status code signs
        /// the user out.
        /// </summary>
        public static async Task HandleAuthenticationFailed(
            AppAuthenticationStatusCode statusCode,
            IAMSStrings amsStrings,
            IDialog dialog,
            INavigationHelper navigation,
            DbAccessLayerContainer dalContainer,
            IPlatformApp platformApp)
        { 

            switch (statusCode)
            {
                case AppAuthenticationStatusCode.Creds:
                    if (dialog != null)
                    {
                        await dialog.DisplayAlert(amsStrings.Error, DbAccessLayerContainer.ReasonToString(statusCode), amsStrings.OK);
                    }
                    break;
                case AppAuthenticationStatusCode.PasswordExpired:
                    using (IAppDataAccess dal = dalContainer.OpenDAL())
                    {
                        var model = new NewPasswordViewModel(NewPasswordViewModel.NewPasswordViewModelParams.Create(dal, dalContainer.UserContext, dalContainer.Preferences));
                        var ret = await HandlePasswordExpired(model, navigation);
                        if (ret)
                        {
                            // The container is updated only when the user completes the password
                            // change, not on cancel.
                            model.UpdateDALContainer(dalContainer);
                        }
                    }
                    break;

                case AppAuthenticationStatusCode.Success:
                    break;

                default:
                    {
                        await MenuViewModel.SignOut(dalContainer, platformApp);
                        break;
                    }
            }
        }

        /// <summary>
        /// Turns the model's Success and Cancel events into a task that yields true or false.
        /// </summary>
        public static async Task<bool> HandlePasswordExpired(NewPasswordViewModel model, INavigationHelper navigation)
        {
            var result = new TaskCompletionSource<bool>();
            // The handlers start as null so each lambda can refer to both and remove them, leaving
            // the model without these subscriptions after the first event.
            EventHandler<TypedEventArgs<string>> success = null;
            EventHandler cancelled = null;
            success = (s, e) => {
                model.Success -= success;
                model.Cancel -= cancelled;
                result.TrySetResult(true);
            };
            cancelled = (s, e) => {
                model.Success -= success;
                model.Cancel -= cancelled;
                result.TrySetResult(false);
            };
            model.Success += success;
            model.Cancel += cancelled;
            // Awaiting the push only waits for the form to appear; the result task waits for the
            // user's choice.
            await navigation.PushModalFormSheetAsync<NewPasswordViewModel>(model);
            return await result.Task;
        }
    }
}
