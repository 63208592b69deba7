/*
 * Immutable pair of an integer id and a description string. Both are set once in the constructor
 * and exposed only through read-only properties.
 */
namespace FenlaNor.AMS.Layouts
{
   public sealed class DescriptionIdDictionaryItem
   {
      private readonly int _id;
      private readonly string _description;

      public DescriptionIdDictionaryItem( int id, string description )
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
