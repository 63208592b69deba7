/*
 * Defines how a connection string is assembled clause by clause: default, file name, password,
 * open mode, server, instance, authentication, credentials, and pooling and transaction
 * enlistment, each returned as text.
 */
namespace DalneTor.Data
{
    public interface IDBConnectionStringBuilder
    {
        string BuildDefaultClause();

        string BuildFileNameClause(string fileName);

        string BuildPasswordClause(DBPassword password);

        string BuildModeClause(bool exclusiveMode, bool readOnlyMode);

        string BuildServerClause(string server);

        string BuildInstanceClause(string instance);

        string BuildAuthenticationClause(DBAuthenticationMode mode);

        string BuildCredentialsClause(string userName, string password);

        string BuildServicesClause(bool enablePooling, bool enableAutoTransactionEnlistment);
    }
}
