using System.Collections.Generic;
using DalneTor.Core;
using FenlaNor.AMS.Metadata;

namespace AMSApp.Helpers
{
    /// <summary>
    /// Brings a session's values in line with its type and the site settings before it is
    /// validated and saved: a value the detail page does not show for that type is reset to its
    /// empty value (28 for a code or id, 0 for a count, false for a flag, "" for text), so nothing
    /// hidden is stored or checked.
    /// </summary>
    public static class SCPersonSessionValueStore
    {
        public static void UpdatePersonSession(SCPersonSession personSession, SiteParametersContext store, Dictionary<int, SCType> types)
        {
            if (personSession.Location == null)
                personSession.Location = string.Empty;

            // A session whose type is not in the site's types keeps its values; validation then
            // reports the missing type.
            SCType type;
            if (!types.TryGetValue(personSession.ProgramType, out type))
                return;

            if (type.HideLoad)
                personSession.PredictedRPE = FP.UnknownId;
            // Actual RPE is shown only with load shown and the site's actual RPE setting on.
            if (type.HideLoad || !store.PersonSessionsIncludeActualRPE)
            {
                personSession.ActualRPE = FP.UnknownId;
                personSession.ActualRPE2 = FP.UnknownId;
            }
            else if (!type.HasActualRPE2)
            {
                personSession.ActualRPE2 = FP.UnknownId;
            }
            if (!type.HasBallLoad)
                personSession.PlannedBalls = 0;
            if (!type.HasLocationEntity)
                personSession.LocationId = FP.UnknownId;
            if (!type.HasLocationText)
                personSession.Location = string.Empty;
            if (!type.HasSurface)
                personSession.SurfaceId = FP.UnknownId;
            if (!type.HasIsComplete)
                personSession.IsComplete = false;
            if (!type.HasIsNotComplete)
                personSession.IsNotComplete = false;
        }
    }
}
