/*
 * Builds ordered arrays of XML export transforms from password hashes. For every hash the
 * AES-plus-Deflate transform comes before the plain AES one, so callers receive pairs in that
 * order. The multi-hash overload repeats the pair for each hash, so two hashes yield four
 * transforms. The deprecated overload also feeds the user id into both transforms.
 */
using System.IO.Compression;
using FenlaNor.AMS.AMSData;
using FenlaNor.AMS.Xamarin.Core;
using FenlaNor.AMS.DataAccess;
using AMSApp.Helpers;
using DalneTor.Metadata.Serialization;

namespace AMSApp.Helpers
{
    public class XmlExportTransformFactory : IXmlExportTransformFactory
    {
        public IXmlExportTransform[] CreateTransforms(string passwordHash)
        {
            return new IXmlExportTransform[] 
            {
                XmlExportTransformAesDeflate.CreateFromPasswordHash(passwordHash),
                XmlExportTransformAes.CreateFromPasswordHash(passwordHash)
            };
        }

        public IXmlExportTransform[] CreateTransforms(string[] passwordHashes)
        {
            var transforms = new System.Collections.Generic.List<IXmlExportTransform>();
            // An empty array gives an empty result, while a null array throws when the loop
            // starts.
            foreach (var passwordHash in passwordHashes)
            {
                transforms.Add(XmlExportTransformAesDeflate.CreateFromPasswordHash(passwordHash));
                transforms.Add(XmlExportTransformAes.CreateFromPasswordHash(passwordHash));
            }
            return transforms.ToArray();
        }

        public IXmlExportTransform[] CreateTransformsDeprecated(string passwordHash, int userId)
        {
            return new IXmlExportTransform[]
            {
                XmlExportTransformAesDeflate.CreateFromPasswordHashAndPersonId_Deprecated(passwordHash, userId),
                XmlExportTransformAes.CreateFromPasswordHashAndPersonId_Deprecated(passwordHash, userId)
            };
        }
    }
}
