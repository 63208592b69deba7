/*
 * Adapts the entry service's event-based user-details request to the IDbLayerAsync loading
 * interface. The constructor subscribes to the service's completion event, and LoadAsync resets
 * Progress and starts the request. Both the completion handler and a failure while starting go
 * through OnGetUserDetailsCompleted, which sets Progress to 1 and raises LoadCompleted with the
 * text as a stream. Saving is not supported.
 */
using System;
using System.IO;
using AMSApp.DataAccess;
using FenlaNor.AMS.App;
using FenlaNor.AMS.DataAccess;

namespace AMSApp.DataAccess.MyApp
{
    internal sealed class UserDetailsDBServiceIO : IDbLayerAsync
    {
        readonly IAssessmentEntryService _service;
        public event LoadCompletedEventHandler LoadCompleted;

        /// <summary>
        /// The user details come in one answer: 0 while it is awaited, 1 once it has come.
        /// </summary>
        public double Progress { get; private set; }
        /// <summary>
        /// The empty accessors drop every handler, so SaveCompleted is never raised.
        /// </summary>
        event SaveCompletedEventHandler IDbLayerAsync.SaveCompleted
        {
            add { }
            remove { }
        }
        public UserDetailsDBServiceIO(IAssessmentEntryService service)
        {
            _service = service;
            _service.GetUserDetailsCompleted += _layoutService_GetUserDetailsCompleted;
        }
        /// <summary>
        /// Reading Result is wrapped so that an exception from it reaches LoadCompleted the same
        /// way a service error does.
        /// </summary>
        void _layoutService_GetUserDetailsCompleted(object sender, AssessmentEntryEventArgs e)
        {
            Exception err = e.Error;
            string result = null;
            if (err == null)
            {
                try
                {
                    result = e.Result;
                }
                catch (Exception ex)
                {
                    err = ex;
                }
            }
            OnGetUserDetailsCompleted(err, result, e.UserState);
        }

        /// <summary>
        /// Only state is passed on, and the other arguments are ignored. An exception from awaiting
        /// the service is reported with a null result.
        /// </summary>
        public async void LoadAsync(string condition, string[] tableNames, string[] tableConditions, int[] tableTopN, OrderByField[][] tableOrderBy, object state)
        {
            Progress = 0;
            try
            {
                await _service.GetUserDetailsAsync(state);
            }
            catch (Exception e)
            {
                OnGetUserDetailsCompleted(e, null, state);
            }

        }

        private void OnGetUserDetailsCompleted(Exception ex, string data, object state)
        {
            Progress = 1;
            if (LoadCompleted != null)
            {
                MemoryStream ms;
                // Null or empty text gives an empty stream. Otherwise the text is encoded as
                // UTF-16 little-endian without a byte order mark, so readers must decode it the
                // same way.
                if (string.IsNullOrEmpty(data))
                {
                    ms = new MemoryStream();
                }
                else
                {
                    ms = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(data));
                }
                LoadCompleted(TranslateException(ex), ms, state);
            }
        }

        void IDbLayerAsync.SaveAsync(string data, object state)
        {
            this.IDbLayerAsync_SaveAsync(data, state);
        }

        private void IDbLayerAsync_SaveAsync(string data, object state)
        {
            throw new NotImplementedException("Save not implemented");
        }
        static Exception TranslateException(Exception ex)
        {
            return ex;
        }

        public void LoadAsync(string condition, string[] tableNames, string[] tableConditions, object state)
        {
            throw new NotImplementedException();
        }
    }
}
