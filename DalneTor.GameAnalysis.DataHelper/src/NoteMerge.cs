/*
 * Passes the club and opposition columns of tblNote to MergeNonKeyFields, so those references move
 * from fromId to toId.
 */
using DalneTor.Data;
using DalneTor.Utilities;
using DalneTor.Metadata;
using orm = DalneTor.GameAnalysis.Metadata;
using DalneTor.GameAnalysis.Metadata;

namespace DalneTor.GameAnalysis.DataHelper
{
	internal static class NoteMerge
	{
		public static void MergeClubs(DBDatabase db, int fromId, int toId)
		{
			string[] fieldnames = new string[]
				{
					NoteFieldIndex.fldClub.ToString(),
					NoteFieldIndex.fldOpposition.ToString(),
				};
			MergeUtilities.MergeNonKeyFields(db, "tblNote", fieldnames, fromId, toId);
		}
	}
}
