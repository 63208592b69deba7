using System;

namespace AMSApp.DataAccess
{
    /// <summary>
    /// Exception carrying a TranslatedStatus; the constructor passes no message or inner exception
    /// to the base.
    /// </summary>
    public class AuthenticationException : Exception
    {
        public TranslatedStatus Status { get; set; }
	
		public AuthenticationException(TranslatedStatus status)
        {
            this.Status = status;
        }
	}
}
