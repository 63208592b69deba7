/*
 * Finds which of several password hashes, under the current or a deprecated transform algorithm,
 * can open a cache file. When the match is not the first hash's current transforms, it rewrites
 * the cache to use those.
 */
using System;
using DalneTor.Metadata.Serialization;
using FenlaNor.AMS.DataAccess;

namespace FenlaNor.AMS.App
{
    public class DALCacheOpener : ICacheOpener
    {
        private IFPFileStorage _store;
        private IXmlExportTransformFactory _transformFactory;
        private int _userId;
        private IFilenameResolver _filenameResolver;

        public DALCacheOpener(IFPFileStorage store, IXmlExportTransformFactory transformFactory, int userId, IFilenameResolver filenameResolver)
        {
            _filenameResolver = filenameResolver;
            _store = store;
            _transformFactory = transformFactory;
            _userId = userId;
        }

        public bool CheckCacheCanBeOpened(string fileName, string[] passwordHashes)
        {
            // firstTransforms keeps the current-algorithm transforms of passwordHashes[0], or null
            // if creating them threw, and is where the cache is moved after a match.
            bool first = true;
            IXmlExportTransform[] firstTransforms = null;
            IXmlExportTransform[] transforms = null;
            DbCacheIO cacheIO = new DbCacheIO(_store, fileName, _filenameResolver);
            for (int hashIdx = 0; hashIdx < passwordHashes.Length; hashIdx++)
            {
                // First attempt used current algorithm
                try
                {
                    transforms = _transformFactory.CreateTransforms(passwordHashes[hashIdx]);
                }
                catch (Exception)
                {
                }

                if (first)
                {
                    firstTransforms = transforms;
                    first = false;
                }

                // A match breaks out with transforms still set, which is how the code after the
                // loop learns that a match was found.
                if (transforms != null && DbAccess.CheckCacheCanBeOpened(cacheIO, DbMetadata.InvariantTables, transforms))
                    break;

                // if unsuccesful, attempt with deprecated algorithm
                transforms = null;
                try
                {
                    // The deprecated transforms also depend on the user id given to the
                    // constructor.
                    transforms = _transformFactory.CreateTransformsDeprecated(passwordHashes[hashIdx], _userId);
                }
                catch (Exception)
                {
                }

                if (transforms != null && DbAccess.CheckCacheCanBeOpened(cacheIO, DbMetadata.InvariantTables, transforms))
                    break;

                transforms = null;
            }

            // Null here means every hash failed under both algorithms, or the array was empty.
            if (transforms == null)
                return false;

            // This is a reference comparison: a match on the first hash's current transforms needs
            // no rewrite. For example, a match on hash 1 with the deprecated algorithm rewrites
            // the cache to firstTransforms[0].
            if (transforms != firstTransforms && firstTransforms != null)
                DbAccess.ChangeCacheTransform(cacheIO, DbMetadata.InvariantTables, transforms, firstTransforms[0]);

            return true;
        }
    }
}
