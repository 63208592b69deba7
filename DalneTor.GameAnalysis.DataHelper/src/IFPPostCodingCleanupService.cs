/*
 * Declares one operation that processes a single match in a database and reports, through out
 * parameters, the records and field indexes to update.
 */
using System.Collections.Generic;
using DalneTor.Data;
using DalneTor.Metadata;
using DalneTor.Utilities;

namespace DalneTor.GameAnalysis.DataHelper
  {
  public interface IFPPostCodingCleanupService
    {
    bool PostProcessMatch(
      DBDatabase db,
      int matchId,
      bool doUpdate,
      out IList<RecordData> recordsToUpdate,
      out ISet<int> fieldIndexesToUpdate,
      IProgressLevel progressLevel
      );
    }
  }
