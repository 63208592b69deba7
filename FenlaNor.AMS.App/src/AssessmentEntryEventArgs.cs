using System;
using System.IO;

namespace FenlaNor.AMS.App
{
    /// <summary>
    /// Carries the outcome of an operation. Every property is a plain settable value, so any of
    /// them may be null or left at its default.
    /// </summary>
    public class AssessmentEntryEventArgs 
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether to cancel the operation.
        /// </summary>
        public bool Cancelled {get; set;}

        /// <summary>
        /// Gets or sets the error resulting from the operation.
        /// </summary>
        public Exception Error {get; set;}

        /// <summary>
        /// Gets or sets the result of the operation.
        /// </summary>
        public string Result {get; set;}

        /// <summary>
        /// Gets or sets a stream.
        /// </summary>
        public Stream Stream {get; set;}

        /// <summary>
        /// Gets or sets the state of the user.
        /// </summary>
        public object UserState {get; set;}
        #endregion
    }
}
