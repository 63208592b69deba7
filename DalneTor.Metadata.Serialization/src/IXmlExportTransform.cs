using System;
using System.IO;

namespace DalneTor.Metadata.Serialization
{
    /// <summary>
    /// Transform (e.g. encryption) applied to the content of an XML export. Mode is written in the
    /// "m" attribute of the database element so that a reader can choose the matching transform.
    /// </summary>
    public interface IXmlExportTransform : IDisposable
    {
        int Mode { get; }

        Stream EncryptStream(Stream baseStream);

        Stream DecryptStream(Stream baseStream);
    }
}
