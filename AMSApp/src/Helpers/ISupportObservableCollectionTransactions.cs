/*
 * Brackets batched collection changes; one commit overload lets the caller choose whether to
 * notify.
 */
namespace AMSApp.Helpers
{
    public interface ISupportObservableCollectionTransactions
    {
        void BeginTransaction();
        void CommitTransaction();
        void CommitTransaction(bool notify);
    }
}
