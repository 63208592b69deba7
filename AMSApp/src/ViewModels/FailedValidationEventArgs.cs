/*
 * Event data that carries the error messages from a failed validation, stored exactly as the
 * constructor receives them.
 */
using System;
using System.Collections.Generic;

namespace AMSApp.ViewModels
{
    public class FailedValidationEventArgs : EventArgs
    {
        public IEnumerable<string> Errors { get; set; }
        public FailedValidationEventArgs(IEnumerable<string> errors)
        {
            Errors = errors;
        }
    }
}
