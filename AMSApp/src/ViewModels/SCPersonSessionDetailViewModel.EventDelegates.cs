/*
 * Declares the delegate signatures for the view model's events: the delete and reload handlers
 * receive a SCPersonSession wrapped in TypedEventArgs, the cache-save and service-save handlers
 * receive SavedCurrentAndAllSessions the same way, and the save-complete handler receives plain
 * EventArgs.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using AMSApp.Helpers;
using FenlaNor.AMS.App;
using FenlaNor.AMS.Metadata;

namespace AMSApp.ViewModels
{
    public partial class SCPersonSessionDetailViewModel : ObservableCollection<SCEntitySessionExerciseListItem>, INotifyPropertyChanged, ISupportBackNavigation, ISupportNavigationManager
    {
        #region Delegates & Events

        public delegate void DeleteEventHandler(object sender, FenlaNor.AMS.App.TypedEventArgs<SCPersonSession> e);

        public delegate void SaveCompleteEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Shares its argument type with SaveToServiceCompleteEventHandler, so one method with this
        /// signature can subscribe to both.
        /// </summary>
        public delegate void SaveToCacheEventHandler(object sender, FenlaNor.AMS.App.TypedEventArgs<SavedCurrentAndAllSessions> e);

        public delegate void ReloadEventHandler(object sender, FenlaNor.AMS.App.TypedEventArgs<SCPersonSession> e);

        public delegate void SaveToServiceCompleteEventHandler(object sender, FenlaNor.AMS.App.TypedEventArgs<SavedCurrentAndAllSessions> e);

        #endregion
    }
}
