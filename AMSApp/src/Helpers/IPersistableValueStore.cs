/*
 * Adds persistence to a value store. Validate returns a list of messages, Save takes options and
 * returns a sync result, and Delete and Cancel are also provided. It exposes a title and
 * capability flags saying which actions are allowed.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FenlaNor.AMS.App;

namespace AMSApp.Helpers
{
    public interface IPersistableValueStore : IValueStore
    {
        Task<SyncResult> Save(SaveOptions options);
        Task<IList<string>> Validate(SaveOptions options);
        Task<bool> Delete();
        void Cancel();
        string Title { get; }

        bool CanDelete { get; }
        bool CanEdit { get; }
        bool CanAdd { get; }
        bool CanFollowUp { get; }
        bool CanCancel { get; }
        bool CanSaveAll { get; }
    }
}
