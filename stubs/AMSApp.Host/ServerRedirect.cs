// Stands in for the phone's network path to the central server: the app's requests to its central address
// (and to any site address on that host) are sent to the server stand-in named by the ServerAddress setting.
// The app makes its own HttpClients, so the request is redirected where .NET's HTTP handler announces it
// (the "HttpHandlerDiagnosticListener" events), before it is sent.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;

namespace AMSApp.Host
{
    public sealed class ServerRedirect : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private readonly Uri _from;
        private readonly Uri _to;
        private readonly List<IDisposable> _subscriptions = new List<IDisposable>();

        private ServerRedirect(Uri from, Uri to)
        {
            _from = from;
            _to = to;
        }

        public static ServerRedirect Start(string centralAddress, string serverAddress)
        {
            var redirect = new ServerRedirect(new Uri(centralAddress), new Uri(serverAddress));
            redirect._subscriptions.Add(DiagnosticListener.AllListeners.Subscribe(redirect));
            return redirect;
        }

        public Uri Rewrite(Uri uri)
        {
            if (uri == null || !uri.IsAbsoluteUri || !string.Equals(uri.Host, _from.Host, StringComparison.OrdinalIgnoreCase))
                return uri;
            var builder = new UriBuilder(uri) { Scheme = _to.Scheme, Host = _to.Host, Port = _to.Port };
            return builder.Uri;
        }

        void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                _subscriptions.Add(listener.Subscribe(this));
        }

        void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key != "System.Net.Http.HttpRequestOut.Start" && e.Key != "System.Net.Http.Request")
                return;
            if (e.Value?.GetType().GetProperty("Request")?.GetValue(e.Value) is HttpRequestMessage request)
                request.RequestUri = Rewrite(request.RequestUri);
        }

        void IObserver<DiagnosticListener>.OnCompleted() { }

        void IObserver<DiagnosticListener>.OnError(Exception error) { }

        void IObserver<KeyValuePair<string, object>>.OnCompleted() { }

        void IObserver<KeyValuePair<string, object>>.OnError(Exception error) { }
    }
}
