/*
 * Loads the server's password hashes through an IDbLayerAsync. LoadFromServiceAsnyc only starts
 * the load. The service's LoadCompleted event, subscribed in the constructor, fills PasswordHash
 * and PasswordHashOld and then raises LoadFromServiceCompleted with the error, if any. A caller
 * must subscribe to LoadFromServiceCompleted before starting the load to receive the outcome.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// The signed-in user's details as the server holds them (its password hashes), loaded through
    /// a service IO whose answer is the JSON object {"PasswordHash": ..., "PasswordHashOld": ...}
    /// in UTF-16 text.
    /// </summary>
    public class UserDetailsDB
    {
        public delegate void LoadFromServiceCompletedEventHandler(UserDetailsDB sender, Exception ex);

        public event LoadFromServiceCompletedEventHandler LoadFromServiceCompleted;

        private readonly IDbLayerAsync _serviceIO;

        public UserDetailsDB(IDbLayerAsync serviceIO)
        {
            _serviceIO = serviceIO;
            _serviceIO.LoadCompleted += _serviceIO_LoadCompleted;
        }

        public string PasswordHash { get; private set; }

        public string PasswordHashOld { get; private set; }

        public void LoadFromServiceAsnyc()
        {
            // All six arguments are null. The result arrives only through the LoadCompleted event.
            _serviceIO.LoadAsync(null, null, null, null, null, null);
        }

        /// <summary>
        /// The hashes given that are set, in the order given.
        /// </summary>
        public string[] GetPasswordHashes(string passwordHash, string passwordHashOld)
        {
            // For example, ("a", "") gives just "a", and (null, null) gives an empty array. It
            // reads only its arguments, not the loaded properties.
            return new[] { passwordHash, passwordHashOld }.Where(x => !string.IsNullOrEmpty(x)).ToArray();
        }

        private void _serviceIO_LoadCompleted(Exception ex, Stream data, object state)
        {
            // An error, a null stream or an empty stream skips parsing. The event is still raised,
            // with a null error for an empty answer, and the hashes keep their earlier values.
            if (ex == null && data != null && data.Length > 0)
            {
                try
                {
                    // Encoding.Unicode is UTF-16 little-endian.
                    using (StreamReader reader = new StreamReader(data, System.Text.Encoding.Unicode))
                    {
                        Dictionary<string, string> details = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(reader.ReadToEnd());
                        string value;
                        // A missing key sets that hash to null.
                        PasswordHash = details.TryGetValue("PasswordHash", out value) ? value : null;
                        PasswordHashOld = details.TryGetValue("PasswordHashOld", out value) ? value : null;
                    }
                }
                catch (Exception e)
                {
                    // A parse failure is passed to LoadFromServiceCompleted instead of being
                    // thrown out of the service's callback.
                    ex = e;
                }
            }
            LoadFromServiceCompleted?.Invoke(this, ex);
        }
    }
}
