/*
 * Deletes a GA person. It also checks, before deletion, whether any match refers to that person
 * through any of the columns listed by MatchMetadata.GetAllGAPersonFieldIndexes.
 */
using DalneTor.GameAnalysis.Metadata;
using DalneTor.Data;
using DalneTor.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
  public static class GAPersonHelper
  {
    public static bool Delete(DBDatabase db, int gaPersonId)
    {
      return GAPersonOrm.Delete(db.Orm, gaPersonId, false);
    }

    public static bool ValidDelete(DBDatabase db, int gaPersonId, out string message)
    {
      {
        SqlBuilder sb = db.CreateSqlBuilder();
        {
          string delimiter = string.Empty;
          // Every person column is OR-ed into one condition, and only one match is asked for,
          // since a single reference is enough to refuse the delete.
          foreach(MatchFieldIndex matchFieldIndex in MatchMetadata.GetAllGAPersonFieldIndexes())
          {
            sb.Append(delimiter).AppendNameEqualsValue(matchFieldIndex, gaPersonId);
            delimiter = " OR ";
          }
        }

        Match[] matches = MatchOrm.FindAll(db.Orm, new MatchFieldIndex[] { MatchFieldIndex.fldMatch }, sb.ToString(), null, 1);
        if (matches.Length > 0)
        {
          message = $"This person is referenced at least one match in the database, so cannot be deleted";
          return false;
        }
      }

      message = string.Empty;
      return true;
    }
  }
}
