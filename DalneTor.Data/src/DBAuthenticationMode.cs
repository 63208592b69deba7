/*
 * Enumerates authentication choices: none, Windows, SQL Server login and Azure AD variants.
 */
namespace DalneTor.Data
{
    public enum DBAuthenticationMode
    {
        None, Windows, SqlServer,
        AzureADIntegrated, AzureADPassword, AzureADInteractive,
        AzureADServicePrincipal, AzureADManagedIdentity,
    }
}
