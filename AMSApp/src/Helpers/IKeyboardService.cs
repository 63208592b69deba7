/*
 * Exposes keyboard connection state, with events raised on connect and disconnect.
 */
using System;

namespace AMSApp.Helpers
{
    public interface IKeyboardService
    {
        event EventHandler DidConnect;
        event EventHandler DidDisconnect;

        bool IsConnected { get; }
    }
}
