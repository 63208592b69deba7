/*
 * Immutable id and description pair for a club entry. Both values are fixed at construction and
 * read back through getter-only properties, with no checks on either.
 */
namespace FenlaNor.AMS.Layouts
{
   public sealed class GameAnalysisClubDictionaryItem
   {
      private readonly int _id;
      private readonly string _description;

      public GameAnalysisClubDictionaryItem( int id, string description )
      {
         _id = id;
         _description = description;
      }

      public int Id
      {
         get
         {
            return _id;
         }
      }

      public string Description
      {
         get
         {
            return _description;
         }
      }
   }
}
