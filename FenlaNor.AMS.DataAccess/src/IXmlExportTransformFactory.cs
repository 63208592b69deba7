using DalneTor.Metadata.Serialization;

namespace FenlaNor.AMS.DataAccess
{
    /// <summary>
    /// Defines a factory class to create XML export transforms.
    /// </summary>
    public interface IXmlExportTransformFactory
    {
        /// <summary>
        /// Creates password protection transforms.
        /// </summary>
        /// <param name="passwordHash">password hash</param>
        IXmlExportTransform[] CreateTransforms(string passwordHash);

        /// <summary>
        /// Creates multiple password protection transforms.
        /// </summary>
        /// <param name="passwordHashes">password hashes</param>
        IXmlExportTransform[] CreateTransforms(string[] passwordHashes);

        /// <summary>
        /// Creates multiple password protection transforms.
        /// </summary>
        /// <param name="passwordHash">password hash</param>
        IXmlExportTransform[] CreateTransformsDeprecated(string passwordHash, int userId);
    }
}
