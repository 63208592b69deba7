/*
 * Handles a match picked on the match-selection screen while sending videos: the handler detaches
 * itself from the selecting view model, finds the conversation in targetConversations whose entity
 * id equals the chosen match's id, and passes selectedRows2 with that conversation to SendTo. The
 * modal form sheet is popped only after SendTo completes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using Xamarin.Forms;
using DalneTor.Playlist;
using DalneTor.Playlist.NonCricket;
using DalneTor.Drawing;
using DalneTor.Drawing.Generic;
using DalneTor.Utilities;
using DalneTor.Core;
using DalneTor.GameAnalysis.Expressions;
using DalneTor.GameAnalysis.Metadata;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;
using FenlaNor.AMS.Metadata;
using AMSApp.Helpers;
using AMSApp.Helpers.Checkable;
using AMSApp.Helpers.GameAnalysis;
using AMSApp.Helpers.ListItems;
using AMSApp.Helpers.Settings;
using AMSApp.Layouts;
using SkiaSharp;
using Plugin.Fingerprint;
using DalneTor.Video;
using System.Transactions;
using AMSApp.Helpers.ListGroups;
using DevExpress.XamarinForms.Scheduler;
using AMSApp.Helpers.Scheduler;
using System.Text.RegularExpressions;
using DevExpress.XamarinForms.Layout;

namespace AMSApp.ViewModels
{
    public partial class GameAnalysisVideoViewerViewModel : INotifyPropertyChanged, ISupportNavigationManager, ISupportBackNavigation, ISupportAppearing, ISupportOnParentSet
    {
        #region SendTo
        /// <summary>
        /// Detaching before any await means another selection raised by the same view model will
        /// not run this send a second time.
        /// </summary>
        private async Task OnSelectMatchSelectedVideo(object sender2, TypedEventArgs<MatchItem> e2)
        {
            ((SelectMatchViewModel)sender2).ItemSelected -= OnSelectMatchSelectedVideo;

            var matchToSendTo = e2.Item.Match;

            // FirstOrDefault yields null when no conversation matches, and takes the first if
            // several share the id.
            var conversation = targetConversations.FirstOrDefault(c => c.EntityId == matchToSendTo.Id);
            if (conversation == null)
            {
                await navigationManager.GetDialog().DisplayAlert(AMSStrings.Error, "Failed to find conversation for match",
                    AMSStrings.OK);
                // Returns without popping the modal sheet.
                return;
            }

            // conversation.EntityId equals matchToSendTo.Id by the lookup above.
            await SendTo(conversation.EntityId, selectedRows2, conversation.Id, navigationManager);

            await navigationManager.GetNavigation().PopModalFormSheetAsync();
        }
        #endregion
    }
}
