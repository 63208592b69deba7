namespace FenlaNor.AMS.AMSData
{
    /// <summary>
    /// The password hashers of the AMS: PBKDF2 is the current one, SHA-256 the one that hashes made
    /// before it used.
    /// </summary>
    public static class AMSPasswords
    {
        public static IPasswordHasherFactory HasherFactory { get; } = new AMSPasswordHasherFactory();

        private sealed class AMSPasswordHasherFactory : IPasswordHasherFactory
        {
            public IPasswordHasher CreateLatest()
            {
                return CreatePbkdf2();
            }

            public IPasswordHasher CreateSha256()
            {
                return new Sha256PasswordHasher();
            }

            public IPasswordHasher CreatePbkdf2()
            {
                return new Pbkdf2PasswordHasher();
            }
        }
    }
}
