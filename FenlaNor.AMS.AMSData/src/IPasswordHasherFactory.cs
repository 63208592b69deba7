/*
 * Declares a factory that creates password hashers: latest, SHA-256 or PBKDF2.
 */
namespace FenlaNor.AMS.AMSData
{
    public interface IPasswordHasherFactory
    {
        IPasswordHasher CreateLatest();

        IPasswordHasher CreateSha256();

        IPasswordHasher CreatePbkdf2();
    }
}
