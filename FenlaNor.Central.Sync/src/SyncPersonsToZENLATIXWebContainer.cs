namespace FenlaNor.Central.Sync
{
    /// <summary>
    /// For the current sync client, this is the container which is sent to the /api/MobileAuthenticationService/SyncUsers endpoint,
    /// but it also must be kept compatible with the web service DTO
    /// </summary>
    public sealed class SyncPersonsToZENLATIXWebContainer
    {
        /// <summary>
        /// Gets or sets the site identifier.
        /// </summary>
        /// <value>The site identifier.</value>
        public int SiteId { get; set; }

        /// <summary>
        /// Gets or sets the user identifier.
        /// </summary>
        /// <value>The user identifier.</value>
        public int UserId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [delete all users first].
        /// </summary>
        /// <value><c>true</c> if [delete all users first]; otherwise, <c>false</c>.</value>
        public bool DeleteAllUsersFirst { get; set; }

        /// <summary>
        /// Gets or sets the new users.
        /// </summary>
        /// <value>The new users.</value>
        public Person_MobileAuthentication[] NewUsers { get; set; }

        /// <summary>
        /// Gets or sets the update users.
        /// </summary>
        /// <value>The update users.</value>
        public UsernameChange[] UpdateUsers { get; set; }

        /// <summary>
        /// Gets or sets the delete users.
        /// </summary>
        /// <value>The delete users.</value>
        public DeleteUser[] DeleteUsers { get; set; }

        /// <summary>
        /// Arrays start empty rather than null, so an untouched list is empty and callers can
        /// enumerate without null checks.
        /// </summary>
        public SyncPersonsToZENLATIXWebContainer()
        {
            UpdateUsers = new UsernameChange[0];
            NewUsers = new Person_MobileAuthentication[0];
            DeleteUsers = new DeleteUser[0];
        }
    }

    public sealed class DeleteUser
    {
        public string UserName { get; set; } = string.Empty;
    }

    public sealed class UsernameChange
    {
        /// <summary>
        /// Unlike the other item types, these have no defaults and stay null unless set.
        /// </summary>
        public string OldName { get; set; }
        public string NewName { get; set; }
    }

    public sealed class Person_MobileAuthentication
    {
        public string UserName { get; set; }
        public int PersonId { get; set; }

        /// <summary>
        /// When unset, UserName is empty rather than null and PersonId is 28 rather than zero.
        /// </summary>
        public Person_MobileAuthentication()
        {
            UserName = string.Empty;
            PersonId = 28;
        }
    }
}
