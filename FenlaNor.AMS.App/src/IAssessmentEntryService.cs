/*
 * Declares an asynchronous contract for fetching and saving a user's assessment data and for
 * fetching user details. Each call takes an untyped state object and returns a plain Task with no
 * result, so data and outcomes come back through the events instead.
 */
using FenlaNor.AMS.Metadata;
using System;
using System.Threading.Tasks;

namespace FenlaNor.AMS.App
{
    public interface IAssessmentEntryService
    {
        Task GetDataForUserAsync(GetDataForUserParams parameters, object state);
        Task SetDataForUserAsync(SetDataForUserParams parameters, object state);

        /// <summary>
        /// Progress is declared only for the data fetch; saving and user details have no progress
        /// event here.
        /// </summary>
        event EventHandler<ProgressEventArgs> GetDataProgress;
        event EventHandler<AssessmentEntryEventArgs> GetDataCompleted;
        event EventHandler<AssessmentEntryEventArgs> GetUserDetailsCompleted;
        Task GetUserDetailsAsync(object state);
        event EventHandler<AssessmentEntryEventArgs> SetDataCompleted;
    }
}
