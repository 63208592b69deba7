/*
 * Holds the current ParameterStore and hands out region- and role-scoped SiteParametersContext
 * views of it.
 */
using System.Collections.Generic;

namespace FenlaNor.AMS.Metadata {

    public sealed class SiteParamManager {

        private ParameterStore _store;

        public SiteParamManager() {
            // Starts with an empty store, so lookups work before any load.
            _store = new ParameterStore(SiteParameters.Parameters, new SiteParams[0], new Dictionary<int, int[]>());
        }

        public void LoadSiteParamsFromMetaData(IList<SiteParams> siteParams, Dictionary<int, int[]> regionAncestors) {
            // Replaces the store; contexts returned earlier keep the store object they were given.
            _store = new ParameterStore(SiteParameters.Parameters, siteParams, regionAncestors);
        }

        public SiteParametersContext GetStore(int regionId, int roleId) {
            return new SiteParametersContext(_store, regionId, roleId);
        }

        public SiteParametersContext GetStoreNoRegion() {
            // Passes -1 for both region and role.
            return GetStore(-1, -1);
        }

        public bool TryGetParameter(int key, out Parameter parameter) {
            return _store.TryGetParameter(key, out parameter);
        }

    }

}
