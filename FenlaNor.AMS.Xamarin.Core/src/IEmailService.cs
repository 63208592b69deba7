using System.Collections.Generic;

namespace FenlaNor.AMS.Xamarin.Core
{
    /// <summary>
    /// The device's mail composer. Check CanSend before ShowDraft.
    /// </summary>
    public interface IEmailService
    {
        bool CanSend { get; }

        /// <summary>
        /// Opens a draft to one recipient; the user sends it.
        /// </summary>
        void ShowDraft(string subject, string body, bool html, string to, IEnumerable<string> attachments = null);
    }
}
