// Stands in for Xamarin.CommunityToolkit.Core.MediaSource, UriMediaSource and FileMediaSource
// (Xamarin.CommunityToolkit): what MediaElement.Source holds. A string or a Uri converts to one, so a
// path or an address can be set or bound straight to Source.
using System;

namespace Xamarin.CommunityToolkit.Core
{
    public abstract class MediaSource
    {
        public static MediaSource FromFile(string file) => new FileMediaSource { File = file };

        public static MediaSource FromUri(Uri uri) => new UriMediaSource { Uri = uri };

        /// <summary>An absolute address other than file: is a remote media; anything else is a file path.</summary>
        public static implicit operator MediaSource(string source) =>
            source == null
                ? null
                : Uri.TryCreate(source, UriKind.Absolute, out var uri) && uri.Scheme != "file"
                    ? FromUri(uri)
                    : FromFile(source);

        public static implicit operator MediaSource(Uri uri) => uri == null ? null : FromUri(uri);
    }

    public sealed class FileMediaSource : MediaSource
    {
        public string File { get; set; }

        public override string ToString() => File;
    }

    public sealed class UriMediaSource : MediaSource
    {
        public Uri Uri { get; set; }

        public override string ToString() => Uri?.ToString();
    }
}
