using System.Reflection;
using DalneTor.Metadata;

namespace FenlaNor.AMS.Metadata
{
	/// <summary>
	/// Enumeration for the different types of state mechanisms used to track sessions in our system
	/// </summary>
	public enum SessionStateMechanism : short
	{
		/// <summary>
		/// An unknown mechanism used to authenticate sessions - this indicates some internal error/problem
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// A cookie backed mechanism - the session state is driven off a cookie which stores the Auth token on the client
		/// </summary>
		Cookie = 1,

		/// <summary>
		/// An access token backed mechanism - the session state is driven off a Auth token which has been set in a request header from the client
		/// </summary>
		AccessToken = 2
	}

	/// <summary>Field index enum for the SessionStateEntity. </summary>
	[Obfuscation(Exclude=true)] 
	public enum SessionStateFieldIndex
	{
		/// <summary>The fldSessionId field.</summary>
		fldSessionId,
		/// <summary>The fldPersonId field.</summary>
		fldPersonId,
		/// <summary>The fldDateTimeCreatedUtc field.</summary>
		fldDateTimeCreatedUtc,
		/// <summary>The fldIdentityProviderId field.</summary>
		fldIdentityProviderId,
		/// <summary>The fldMechanism field.</summary>
		fldMechanism,
		/// <summary>The fldTimeZoneOffsetMinutes field.</summary>
		fldTimeZoneOffsetMinutes,
        /// <summary>The field that stores a culture string that is sent to the client once a session has been validated</summary>
        fldCultureString,
        /// <summary>The field that stores the first name</summary>
        fldFirstName,
        /// <summary>The field that stores the last name</summary>
        fldLastName,
        /// <summary>The field that stores the IP Address</summary>
        fldIPAddress,
        /// <summary>The field that stores the original IP Address</summary>
        fldIPAddressOriginal,

        /// <summary>
        /// Eleven fields precede Count, so Count is 11; append new fields just above it.
        /// </summary>
        Count
	}
}
